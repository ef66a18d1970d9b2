#region

using System;
using System.Data;
using WELLATRO.Express.Pro.Exceptions;
using WELLATRO.Express.Pro.res;

#endregion

namespace WELLATRO.Express.Pro.Functions {
    #region "ABS Functions"
    /// <summary>
    /// Absolute Value
    /// </summary>
    /// <remarks>Returns the value of a number without positive or negative symbols.</remarks>
    [Serializable]
    public class AbsFunction : Function {

        public AbsFunction() {
        }

        public override string Name {
            get {
                return "ABS";
            }
        }

        public override string Syntax {
            get {
                return "ABS(number)";
            }
        }

        public override string Description {
            get {
                return FunctionDescriptions.AbsFunction;
            }
        }

        public override Constants.GroupType Group {
            get {
                return Constants.GroupType.MathAndStat;
            }
        }

        /// <summary>
        /// Returns decimal if the entered value is of decimal type, else Double.</summary>
        /// <param name="Types"></param>
        /// <returns></returns>
        public override Type GetReturnType(Type[] Types) {
            // Only an exact decimal keeps decimal. Int, float and every other numeric type report
            // Double, so ABS of the int -3 yields the double 3.
            if (Types[0].Equals(typeof(decimal)))
                return typeof(decimal);
            return typeof(Double);
        }

        /// <summary>
        /// Returns true if the first argument can be a decimal, a double or null.
        /// If not, returns false and InvalidArgument is set to 0;
        /// otherwise InvalidArgument is -1.
        /// </summary>
        /// <param name="Types"></param>
        /// <param name="InvalidArgument"></param>
        /// <returns></returns>
        public override bool Validate(Type[] Types, out int InvalidArgument) {
            InvalidArgument = -1;
            bool oCanEvaluate = true;
            // Only the first type is checked. A type passes if it converts to decimal or Double,
            // or if it is DBNull. InvalidArgument 0 points at the first argument, and -1 means
            // none failed. An empty Types array throws IndexOutOfRangeException.
            if(!TypeConverter.CanConvert(Types[0], typeof(decimal)) && !TypeConverter.CanConvert(Types[0], typeof(Double)) && !Types[0].Equals(typeof(DBNull))) {
                InvalidArgument = 0;
                oCanEvaluate = false;
            }
            return oCanEvaluate;
        }

        public override object Evaluate(object[] Values) {
            // The branch follows the runtime type of the value, while GetReturnType follows the
            // declared type. The two agree only when those types match.
            if (Values.GetValue(0).GetType().Equals(typeof(decimal))) {
                return(decimal) Math.Abs((decimal)Convert.ToDecimal(Values[0]));
            } else {
                // Math.Abs on double maps -Inf to +Inf and leaves NaN as NaN.
                return (Double)Math.Abs((Double)Convert.ToDouble(Values[0]));
            }
        }
    #endregion
    }

    #region "AcosFunctions"
    /// <summary>
    /// Trigonometric ArcCosine
    /// </summary>
    /// <remarks>Returns the angle whose cosine is the given number. UNITS: Radians</remarks> 
    [Serializable]
    public class ArcCosFunction : Function {

        public ArcCosFunction() {
        }

        public override string Name {
            get {
                return "ACOS";
            }
        }

        public override string Syntax {
            get {
                return "ACOS(number)";
            }
        }

        public override string Description {
            get {
                return FunctionDescriptions.ArcCosFunction;
            }
        }

        public override Constants.GroupType Group {
            get {
                return Constants.GroupType.MathAndStat;
            }
        }

        /// <summary>
        /// If number is of type decimal the return type is also decimal,
        /// else it is Double(in all the other cases).
        /// </summary>
        /// <param name="Types"></param>
        /// <returns></returns>
        public override Type GetReturnType(Type[] Types) {
            // Same rule as ABS: only an exact decimal argument keeps decimal, and everything else
            // reports Double.
            if (Types[0].Equals(typeof(decimal)))
                return typeof(decimal);
            return typeof(Double);
        }

        /// <summary>
        /// The first argument can be a double, a decimal or null.
        /// If not, false is returned and InvalidArgument is set to 0.
        /// If there is no problem, true is returned and InvalidArgument is -1.
        /// </summary>
        /// <param name="Types"></param>
        /// <param name="InvalidArgument"></param>
        /// <returns></returns>
        public override bool Validate(Type[] Types, out int InvalidArgument) {
            InvalidArgument = -1;
            bool oCanEvaluate = true;
            if(!TypeConverter.CanConvert(Types[0], typeof(decimal)) && !TypeConverter.CanConvert(Types[0], typeof(Double)) && !Types[0].Equals(typeof(DBNull))) {
                InvalidArgument = 0;
                oCanEvaluate = false;
            }
            return oCanEvaluate;
        }

        /// <summary>
        /// If the entered number is outside the range [-1,1] 
        /// a ACosOutOfBoundsException is thrown. Otherwise
        /// the function returns decimal if number is of decimal type
        /// else it returns Double for all the other cases.
        /// </summary>
        /// <param name="Values"></param>
        /// <returns>Decimal or Double </returns>
        public override object Evaluate(object[] Values) {
            // The bound check runs on the double form even for decimal input. Both ends are
            // inclusive: ACOS(1) is 0 and ACOS(-1) is π. NaN fails both comparisons, passes
            // through and comes back as NaN.
            double oNumber = Convert.ToDouble(Values[0]);
            if(oNumber > 1 || oNumber < -1) {
                throw new ACosOutOfBoundsException();
            }
            if (Values[0].GetType().Equals( typeof(decimal))) {
                // The result lies in [0, π], so it always fits in a decimal.
                return Convert.ToDecimal(Math.Acos(oNumber));
            } else {
                return Math.Acos(oNumber);
            }
        }
    }

    #endregion

    #region "AcotFunctions"
    /// <summary>
    /// Trigonometric ArcCotangent
    /// </summary>
    /// <remarks>Returns the angle whose cotangent is the given number. UNITS: Radians</remarks>
    [Serializable]
    public class ArcCotFunction : Function {

        public ArcCotFunction() {
        }

        public override string Name {
            get {
                return "ACOT";
            }
        }

        public override string Syntax {
            get {
                return "ACOT(number)";
            }
        }

        public override string Description {
            get {
                return FunctionDescriptions.ArcCotFunction;
            }
        }

        public override Constants.GroupType Group {
            get {
                return Constants.GroupType.MathAndStat;
            }
        }

        /// <summary>
        /// If number is of type decimal the return type is also decimal,
        /// else it is Double(in all the other cases).
        /// </summary>
        /// <param name="Types"></param>
        /// <returns></returns>
        public override Type GetReturnType(Type[] Types) {
            if (Types[0].Equals(typeof(decimal)))
                return typeof(decimal);
            return typeof(Double);
        }

        /// <summary>
        /// The first argument can be a double, a decimal or null.
        /// If not, false is returned and InvalidArgument is set to 0.
        /// If there is no problem, true is returned and InvalidArgument is -1.
        /// </summary>
        /// <param name="Types"></param>
        /// <param name="InvalidArgument"></param>
        /// <returns></returns>
        public override bool Validate(Type[] Types, out int InvalidArgument) {
            InvalidArgument = -1;
            bool oCanEvaluate = true;
            if(!TypeConverter.CanConvert(Types[0], typeof(decimal)) && !TypeConverter.CanConvert(Types[0], typeof(Double)) && !Types[0].Equals(typeof(DBNull))) {
                InvalidArgument = 0;
                oCanEvaluate = false;
            }
            return oCanEvaluate;
        }

        /// <summary>
        /// If the entered number is zero 
        /// a ACotOfZeroException is thrown. Otherwise
        /// the function returns decimal if number is of decimal type
        /// else it returns Double for all the other cases.
        /// </summary>
        /// <param name="Values"></param>
        /// <returns>Decimal or Double </returns>
        public override object Evaluate(object[] Values) {
            double oNumber = Convert.ToDouble(Values[0]);
            // double.Equals treats -0.0 as equal to 0.0, so both zeros throw here instead of
            // producing an infinite 1/x.
            if(oNumber.Equals(0d)) {
                throw new ACotOfZeroException();
            }
            if (Values[0].GetType().Equals( typeof(decimal))) {
                // Atan(1/x) returns angles in (-π/2, π/2) and keeps the sign of x: ACOT(1) is π/4
                // ≈ 0.785 and ACOT(-1) is -π/4. Infinity gives 1/x = 0 and a result of 0.
                return Convert.ToDecimal(Math.Atan(1 / oNumber));
            }else{
                return Math.Atan(1 / oNumber);
            }
        }
    }

    #endregion

    #region "AcscFunctions"
    /// <summary>
    /// Trigonometric ArcCosecant
    /// </summary>
    /// <remarks>Returns the angle whose cosecant is the given number. UNITS: Radians</remarks>
    [Serializable]
    public class ArcCscFunction : Function {

        public ArcCscFunction() {
        }

        public override string Name {
            get {
                return "ACSC";
            }
        }

        public override string Syntax {
            get {
                return "ACSC(number)";
            }
        }

        public override string Description {
            get {
                return FunctionDescriptions.ArcCscFunction;
            }
        }

        public override Constants.GroupType Group {
            get {
                return Constants.GroupType.MathAndStat;
            }
        }

        /// <summary>
        /// For number of type decimal Decimal is returned. For all the other cases Double is returned.
        /// </summary>
        /// <param name="Types"></param>
        /// <returns></returns>
        public override Type GetReturnType(Type[] Types) {
            if (Types[0].Equals(typeof(decimal)))
                return typeof(decimal);
            return typeof(Double);
        }

        /// <summary>
        /// The first argument can be a double, a decimal or null.
        /// If not, false is returned and InvalidArgument is set to 0.
        /// If there is no problem, true is returned and InvalidArgument is -1.
        /// </summary>
        /// <param name="Types"></param>
        /// <param name="InvalidArgument"></param>
        /// <returns></returns>
        public override bool Validate(Type[] Types, out int InvalidArgument) {
            InvalidArgument = -1;
            bool oCanEvaluate = true;
            if(!TypeConverter.CanConvert(Types[0], typeof(decimal)) && !TypeConverter.CanConvert(Types[0], typeof(Double)) && !Types[0].Equals(typeof(DBNull))) {
                InvalidArgument = 0;
                oCanEvaluate = false;
            }
            return oCanEvaluate;
        }

        /// <summary>
        /// If number is between 1.0 and -1.0 an exception of type
        /// ACscOutOfBoundsException is thrown.  Otherwise return type is
        /// Decimal if number is of type Decimal, else it is Double.
        /// </summary>
        /// <param name="Values"></param>
        /// <returns></returns>
        public override object Evaluate(object[] Values) {
            double oNumber = Convert.ToDouble(Values[0]);
            // The comparisons are strict, so ±1 is allowed: ACSC(1) is π/2 and ACSC(-1) is -π/2.
            // Zero lies inside the rejected interval, so 1/x is never taken at 0. NaN fails both
            // comparisons and yields NaN.
            if(oNumber < 1 && oNumber > -1 ) {
                throw new ACscOutOfBoundsException();
            }
            if(Values[0].GetType().Equals( typeof(decimal))) {
                // Here |1/x| is at most 1, so Asin is defined. For example, ACSC(2) = asin(0.5) =
                // π/6 ≈ 0.5236.
                return Convert.ToDecimal(Math.Asin(1/oNumber));
            } else {
                return Math.Asin(1 / oNumber);
            }
        }
    }
    #endregion

}
