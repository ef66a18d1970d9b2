/*
 * Defines the spreadsheet-style math functions (inverse and hyperbolic trigonometry, ceiling and
 * floor, exponent, logarithms, negation, power and root) as small classes derived from Function.
 * Each class pairs a fixed name and syntax string with a localized description and the MathAndStat
 * group. Argument types go through Validate and GetReturnType, and runtime values go through
 * Evaluate. Evaluate generally converts each value to double, computes with System.Math and
 * converts the result back to decimal when the inputs are decimal. Domain errors are raised as
 * dedicated exceptions before the math runs. NEG, POWER and ROOT also provide Linearize for
 * PolynomLinear parameters, and POWER reads the shared ExpressionTree.NegativeOddRoot flag.
 */
using System;
using System.Collections.Generic;
using WELLATRO.Express.Pro.Exceptions;
using WELLATRO.Express.Pro.Constants;
using WELLATRO.Express.Pro.Functions;

namespace WELLATRO.Express.Pro.Functions
{
    #region Trigonometric
    /// <summary>
    /// ASEC(x) computes the inverse secant as acos(1/x), giving an angle in radians between 0 and π
    /// for any x with |x| &gt;= 1.
    /// </summary>
    [Serializable]
    public class ArcSecFunction : Function
    {
        public ArcSecFunction()
        {
        }

        public override string Name
        {
            get { return "ASEC"; }
        }

        public override string Syntax
        {
            get { return "ASEC(number)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.ArcSecFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            // The declared result type follows only the first argument: a decimal input gives
            // decimal, and any other accepted type (int, double, and so on) gives double.
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            // -1 in InvalidArgument means no argument was rejected; when the check below fails, it
            // is set to 0, the index of the only argument checked.
            InvalidArgument = -1;
            bool bRes = true;

            // A type passes if TypeConverter reports it convertible to decimal or to double, or if
            // it is DBNull; only when all three tests fail is the argument rejected.
            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            // The value is always taken as double for the math, even when it arrives as decimal;
            // the decimal result is rebuilt from the double result afterwards.
            double dVal = Convert.ToDouble(Values[0]);

            // Rejects the open interval (-1, 1), where 1/x would fall outside acos's domain; this
            // also catches x = 0 before the division. Example: ASEC(0.5) throws, while ASEC(2) =
            // acos(0.5) ≈ 1.0472.
            if (dVal < 1 && dVal > -1)
                throw new ASecOutOfBoundsException();

            // The decimal choice uses the runtime type of the value, not the declared type, so a
            // decimal argument yields a boxed decimal and anything else a boxed double.
            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(Math.Acos(1 / dVal)) : Math.Acos(1 / dVal);
        }
    }

    /// <summary>
    /// ASIN(x) returns the inverse sine in radians, in the range -π/2 to π/2.
    /// </summary>
    [Serializable]
    public class ArcSinFunction : Function
    {
        public ArcSinFunction()
        {
        }

        public override string Name
        {
            get { return "ASIN"; }
        }

        public override string Syntax
        {
            get { return "ASIN(number)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.ArcSinFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);
            
            // Only values in [-1, 1] have a real arcsine; Math.Asin would return NaN outside it,
            // so such input is turned into ASinOutOfBoundsException. Example: ASIN(1) ≈ 1.5708,
            // ASIN(1.5) throws.
            if (dVal > 1 || dVal < -1)
                throw new ASinOutOfBoundsException();

            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(Math.Asin(dVal)) : Math.Asin(dVal);
        }
    }

    /// <summary>
    /// ATAN(x) returns the inverse tangent in radians, strictly between -π/2 and π/2; unlike ASIN
    /// and ASEC it needs no range check, because every real number is a valid input.
    /// </summary>
    [Serializable]
    public class ArcTanFunction : Function
    {
        public ArcTanFunction()
        {
        }

        public override string Name
        {
            get { return "ATAN"; }
        }

        public override string Syntax
        {
            get { return "ATAN(number)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.ArcTanFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);
            // Example: ATAN(1) ≈ 0.7854 (π/4); with a decimal 1 the same value comes back as a
            // decimal.
            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(Math.Atan(dVal)) : Math.Atan(dVal);
        }
    }

    /// <summary>
    /// CEIL(x) rounds up to the nearest whole number, toward positive infinity, so CEIL(-2.5) is -2
    /// and CEIL(2.1) is 3.
    /// </summary>
    [Serializable]
    public class CeilingFunction : Function
    {
        public CeilingFunction()
        {
        }

        public override string Name
        {
            get { return "CEIL"; }
        }

        public override string Syntax
        {
            get { return "CEIL(number)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.CeilingFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            // Decimal input is handled separately so the decimal overload of Math.Ceiling is used
            // and the value never passes through double, keeping it exact.
            if (Values[0].GetType().Equals(typeof(decimal)))
            {
                decimal dVal = Convert.ToDecimal(Values[0]);
                return Math.Ceiling(dVal);
            }
            else
            {
                // Every non-decimal input, including integer types, is rounded as a double and
                // returned as double, matching GetReturnType.
                double dVal = Convert.ToDouble(Values[0]);
                return Math.Ceiling(dVal);
            }
        }
    }

    /// <summary>
    /// COS takes its angle in radians, as Math.Cos does; COS(0) is 1.
    /// </summary>
    [Serializable]
    public class CosFunction : Function
    {
        public CosFunction()
        {
        }

        public override string Name
        {
            get { return "COS"; }
        }

        public override string Syntax
        {
            get { return "COS(angle)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.CosFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);
            return Values[0].GetType().Equals(typeof(decimal)) ? 
                Convert.ToDecimal(Math.Cos(dVal)) : Math.Cos(dVal);
        }
    }

    /// <summary>
    /// COSH computes the hyperbolic cosine, which is at least 1 and grows roughly as e^|x|/2.
    /// </summary>
    [Serializable]
    public class HCosFunction : Function
    {
        public HCosFunction()
        {
        }

        public override string Name
        {
            get { return "COSH"; }
        }

        public override string Syntax
        {
            get { return "COSH(angle)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.HCosFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);
            // For large inputs the double result becomes infinity; in the decimal branch
            // Convert.ToDecimal then throws OverflowException, because decimal cannot hold
            // infinity or values beyond about 7.9e28.
            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(Math.Cosh(dVal)) : Math.Cosh(dVal);
        }
    }

    /// <summary>
    /// COT(x) is computed as 1/tan(x), the cotangent of an angle in radians.
    /// </summary>
    [Serializable]
    public class CotFunction : Function
    {
        public CotFunction()
        {
        }

        public override string Name
        {
            get { return "COT"; }
        }

        public override string Syntax
        {
            get { return "COT(angle)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.CotFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);
            // The pole test compares the double sine with exactly 0, so it fires for inputs whose
            // sine evaluates to exactly zero, such as 0; COT(0) throws InfiniteCotException
            // instead of returning infinity.
            if (Math.Sin(dVal).Equals(0d))
                throw new InfiniteCotException();

            // Example: COT(π/4) = 1/tan(π/4) ≈ 1.
            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(1 / Math.Tan(dVal)) : 1 / Math.Tan(dVal);
        }
    }

    /// <summary>
    /// COTH(x) is the hyperbolic cotangent, computed as 1/tanh(x); its values lie outside [-1, 1].
    /// </summary>
    [Serializable]
    public class HCotFunction : Function
    {
        public HCotFunction()
        {
        }

        public override string Name
        {
            get { return "COTH"; }
        }

        public override string Syntax
        {
            get { return "COTH(angle)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.HCotFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);

            // tanh is zero only at 0, so COTH(0) is the one input rejected here, before the
            // division.
            if (Math.Tanh(dVal).Equals(0d))
                throw new InfiniteHCotException();

            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(1 / Math.Tanh(dVal)) : 1 / Math.Tanh(dVal);
        }
    }

    /// <summary>
    /// CSC(x) is the cosecant, 1/sin(x), for an angle in radians.
    /// </summary>
    [Serializable]
    public class CscFunction : Function
    {
        public CscFunction()
        {
        }

        public override string Name
        {
            get { return "CSC"; }
        }

        public override string Syntax
        { 
            get { return "CSC(angle)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.CscFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);
            // As in COT, an exactly zero sine means division by zero, so it raises
            // InfiniteCscException. Example: CSC(π/2) = 1, CSC(0) throws.
            if (Math.Sin(dVal).Equals(0d))
                throw new InfiniteCscException();

            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(1 / Math.Sin(dVal)) : 1 / Math.Sin(dVal);
        }
    }

    /// <summary>
    /// CSCH(x) is the hyperbolic cosecant, 1/sinh(x).
    /// </summary>
    [Serializable]
    public class HCscFunction : Function
    {
        public HCscFunction()
        {
        }

        public override string Name
        {
            get { return "CSCH"; }
        }

        public override string Syntax
        {
            get { return "CSCH(angle)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.HCscFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);
            // sinh is zero only at 0, so CSCH(0) throws InfiniteHCscException; every other input
            // gives a finite result, for example CSCH(1) ≈ 0.8509.
            if (Math.Sinh(dVal).Equals(0d))
                throw new InfiniteHCscException();

            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(1 / Math.Sinh(dVal)) : 1 / Math.Sinh(dVal);
        }
    }

    /// <summary>
    /// EXP(x) returns e raised to x, for example EXP(1) ≈ 2.71828.
    /// </summary>
    [Serializable]
    public class ExpFunction : Function
    {
        public ExpFunction()
        {
        }

        public override string Name
        {
            get { return "EXP"; }
        }

        public override string Syntax
        {
            get { return "EXP(number)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.ExpFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);
            // With decimal input, results above decimal's maximum (x above about 66.5) make
            // Convert.ToDecimal throw OverflowException; the double branch returns infinity
            // instead.
            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(Math.Exp(dVal)) : Math.Exp(dVal);
        }
    }

    /// <summary>
    /// FLOOR(x) rounds down toward negative infinity, so FLOOR(-2.5) is -3 and FLOOR(2.9) is 2.
    /// </summary>
    [Serializable]
    public class FloorFunction : Function
    {
        public FloorFunction()
        {
        }

        public override string Name
        {
            get { return "FLOOR"; }
        }

        public override string Syntax
        {
            get { return "FLOOR(number)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.FloorFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            // Values.GetValue(0) reads the same element as Values[0]; decimal input uses the exact
            // decimal overload of Math.Floor, and any other input is floored as double.
            if (Values.GetValue(0).GetType().Equals(typeof(decimal)))
                return Math.Floor(Convert.ToDecimal(Values[0]));
            else
                return Math.Floor(Convert.ToDouble(Values[0]));
        }
    }

    /// <summary>
    /// INT reuses FloorFunction in full, including its description and group, and changes only the
    /// name and syntax, so INT(-2.5) gives -3 rather than truncating to -2.
    /// </summary>
    [Serializable]
    public class IntFunction : FloorFunction
    {
        public IntFunction()
        {
        }

        public override string Name
        {
            get { return "INT"; }
        }

        public override string Syntax
        {
            get { return "INT(number)"; }
        }
    }

    /// <summary>
    /// LN(x) is the natural logarithm, defined only for x &gt; 0; LN(1) is 0.
    /// </summary>
    [Serializable]
    public class LnFunction : Function
    {
        public LnFunction()
        {
        }

        public override string Name
        {
            get { return "LN"; }
        }

        public override string Syntax
        {
            get { return "LN(number)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.LnFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);

            // Negative input is rejected before zero, so each case gets its own exception:
            // LnNegNumberException for x < 0 and LnZeroException for x = 0. Math.Log would
            // otherwise return NaN or negative infinity.
            if (dVal < 0)
                throw new LnNegNumberException();

            if (dVal.Equals(0d))
                throw new LnZeroException();

            // Example: LN(10) ≈ 2.302585; a decimal argument returns that value as decimal.
            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(Math.Log(dVal)) : Math.Log(dVal);
        }
    }

    /// <summary>
    /// LOG(number, base) computes a logarithm in any valid base by dividing two base-10 logarithms.
    /// </summary>
    [Serializable]
    public class LogFunction : Function
    {
        public LogFunction()
        {
        }

        public override string Name
        {
            get { return "LOG"; }
        }

        public override string Syntax
        {
            get { return "LOG(number, base)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.LogFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        /// <summary>
        /// The function accepts exactly two arguments; GetReturnType and Evaluate both index
        /// Types[1] and Values[1] on that basis.
        /// </summary>
        public override bool MultArgsSupported(int nCount)
        {
            return nCount == 2;
        }

        public override Type GetReturnType(Type[] Types)
        {
            // A decimal result is declared only when both number and base are decimal; one double
            // or integer argument makes the result double.
            return (Types[0].Equals(typeof(decimal)) && 
                Types[1].Equals(typeof(decimal))) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;
            
            // Every argument is checked, and a later failure overwrites an earlier one, so
            // InvalidArgument ends up holding the index of the last rejected argument.
            for (int i = 0; i <= Types.GetUpperBound(0); i++)
            {
                if (!TypeConverter.CanConvert(Types[i], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[i], typeof(double)) &&
                !Types[i].Equals(typeof(DBNull)))
                {
                    InvalidArgument = i;
                    bRes = false;
                }
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dNum = Convert.ToDouble(Values[0]);
            double dBase = Convert.ToDouble(Values[1]);

            // The checks run in a fixed order: the number must be positive, then the base must be
            // positive and not 1. The first failing check picks the exception.
            if (dNum < 0)
                throw new LogNegNumberException();

            if (dNum.Equals(0d))
                throw new LogZeroException();

            if (dBase < 0)
                throw new LogNegBaseException();

            if (dBase.Equals(0d))
                throw new LogZeroBaseException();

            // A base of 1 would divide by Math.Log10(1) = 0, so it gets its own exception instead
            // of producing infinity or NaN.
            if (dBase.Equals(1d))
                throw new LogBaseEq1Exception();

            // Uses the change-of-base rule log_b(n) = log10(n) / log10(b). Example: LOG(8, 2) =
            // 0.90309 / 0.30103 ≈ 3.
            return (Values[0].GetType().Equals(typeof(decimal)) &&
                Values[1].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(Math.Log10(dNum) / Math.Log10(dBase)):
                Math.Log10(dNum) / Math.Log10(dBase));
        }
    }

    /// <summary>
    /// LOG10(x) is the base-10 logarithm, with the same negative and zero checks as LN but its own
    /// exception types.
    /// </summary>
    [Serializable]
    public class Log10Function : Function
    {
        public Log10Function()
        {
        }

        public override string Name
        {
            get { return "LOG10"; }
        }

        public override string Syntax
        {
            get { return "LOG10(number)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.Log10Function; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dVal = Convert.ToDouble(Values[0]);

            if (dVal < 0)
                throw new Log10NegNumberException();

            if (dVal.Equals(0d))
                throw new Log10ZeroException();

            // Example: LOG10(1000) ≈ 3 and LOG10(0.01) ≈ -2.
            return Values[0].GetType().Equals(typeof(decimal)) ?
                Convert.ToDecimal(Math.Log10(dVal)) : Math.Log10(dVal);
        }
    }

    /// <summary>
    /// NEG(x) returns the arithmetic negation of its argument, keeping decimal input as decimal.
    /// </summary>
    [Serializable]
    public class NegFunction : Function
    {
        public NegFunction()
        {
        }

        public override string Name
        {
            get { return "NEG"; }
        }

        public override string Syntax
        {
            get { return "NEG(number)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.NegFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            return Types[0].Equals(typeof(decimal)) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                InvalidArgument = 0;
                bRes = false;
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            // The decimal branch multiplies by decimal -1 so the value stays exact. The (object)
            // cast gives both branches of the conditional a common type, since there is no
            // implicit conversion between decimal and double.
            return Values.GetValue(0).GetType().Equals(typeof(decimal)) ?
                (object)(new decimal(-1) * Convert.ToDecimal(Values[0])) : -1 * Convert.ToDouble(Values[0]);
        }

        /// <summary>
        /// Linearizes NEG by applying MinusModifierPolynom to the sole parameter's polynomial and
        /// returning it; no new polynomial is built here.
        /// </summary>
        public override PolynomLinear Linearize(List<PolynomLinear> aParams)
        {
            PolynomLinear pol = aParams[0];
            pol.MinusModifierPolynom();
            return pol;
        }
    }

    /// <summary>
    /// POWER(number, power) raises the first argument to the second, with optional real odd roots
    /// of negative numbers.
    /// </summary>
    [Serializable]
    public class PowerFunction : Function
    {
        public PowerFunction()
        {
        }

        public override string Name
        {
            get { return "POWER"; }
        }

        public override string Syntax
        {
            get { return "POWER(number, power)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.PowerFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        public override Type GetReturnType(Type[] Types)
        {
            // As in LOG, the result is decimal only when both base and exponent are declared
            // decimal.
            return (Types[0].Equals(typeof(decimal)) &&
                Types[1].Equals(typeof(decimal))) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            for (int i = 0; i <= Types.GetUpperBound(0); i++)
            {
                if (!TypeConverter.CanConvert(Types[i], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[i], typeof(double)) &&
                !Types[i].Equals(typeof(DBNull)))
                {
                    InvalidArgument = i;
                    bRes = false;
                }
            }

            return bRes;
        }

        /// <summary>
        /// Exactly two arguments are supported.
        /// </summary>
        public override bool MultArgsSupported(int nCount)
        {
            return nCount == 2;
        }

        public override object Evaluate(object[] Values)
        {
            double dArg1 = Convert.ToDouble(Values[0]);
            double dArg2 = Convert.ToDouble(Values[1]);

            // Zero raised to a negative power would be division by zero, for example POWER(0, -1),
            // so it throws before Math.Pow, which would return infinity. POWER(0, 0) is not caught
            // here, and Math.Pow gives 1 for it.
            if (dArg1.Equals(0d) && dArg2 < 0)
                throw new DivisionByZeroException();

            // Only when NegativeOddRoot is set does a negative base with a fractional exponent get
            // a real result: the exponent must be the reciprocal of an odd integer, so POWER(-8, 1/3) gives
            // -(8^(1/3)) = -2 instead of the NaN Math.Pow returns for a negative base and
            // fractional exponent.
            if (ExpressionTree.NegativeOddRoot && dArg1 < 0 && dArg2 != Math.Floor(dArg2))
            {
                // Convert.ToInt32 rounds the reciprocal of the exponent to the nearest integer,
                // which is then tested for exactness.
                int nArg = Convert.ToInt32(1 / dArg2);
                
                // The reciprocal must be a whole number. Example: exponent 0.4 gives 1/0.4 = 2.5,
                // which rounds to 2, and 2 ≠ 2.5 raises InvalidArgumentException.
                if (nArg != 1 / Convert.ToDouble(Values[1]))
                    throw new InvalidArgumentException();
                
                // An even root of a negative number has no real value. Example: POWER(-4, 0.5)
                // gives nArg = 2 and throws SqrtNegNumberException.
                if (nArg % 2 == 0)
                    throw new SqrtNegNumberException();

                // The root is taken of the absolute value and the sign restored by -1, because
                // Math.Pow returns NaN for a negative base with a fractional exponent.
                return (Values[0].GetType().Equals(typeof(decimal)) &&
                    Values[1].GetType().Equals(typeof(decimal)) ?
                    (object)Convert.ToDecimal(-1 * Math.Pow(Math.Abs(dArg1), dArg2)) :
                    -1 * Math.Pow(Math.Abs(dArg1), dArg2));
            }
            else
            {
                // Integer exponents with negative bases, for example POWER(-2, 3) = -8, take this
                // branch and are handled directly by Math.Pow. With the flag off, a negative base
                // and a fractional exponent give NaN, which Convert.ToDecimal rejects with
                // OverflowException in the decimal case.
                return (Values[0].GetType().Equals(typeof(decimal)) &&
                    Values[1].GetType().Equals(typeof(decimal)) ?
                    (object)Convert.ToDecimal(Math.Pow(dArg1, dArg2)) :
                    Math.Pow(dArg1, dArg2));
            }
        }

        /// <summary>
        /// Linearization is handed entirely to PolynomLinear.Power with the base and exponent
        /// polynomials.
        /// </summary>
        public override PolynomLinear Linearize(List<PolynomLinear> aParams)
        {
            return PolynomLinear.Power(aParams[0], aParams[1]);
        }
    }

    /// <summary>
    /// ROOT(number, root) takes the n-th root for an integer n, keeping the sign of the number for
    /// odd roots, so ROOT(-8, 3) is -2.
    /// </summary>
    [Serializable]
    public class RootFunction : Function
    {
        public RootFunction()
        {
        }

        public override string Name
        {
            get { return "ROOT"; }
        }

        public override string Syntax
        {
            get { return "ROOT(number, root)"; }
        }

        public override string Description
        {
            get { return res.FunctionDescriptions.RootFunction; }
        }

        public override GroupType Group
        {
            get { return GroupType.MathAndStat; }
        }

        /// <summary>
        /// Exactly two arguments are supported.
        /// </summary>
        public override bool MultArgsSupported(int nCount)
        {
            return nCount == 2;
        }

        public override Type GetReturnType(Type[] Types)
        {
            return (Types[0].Equals(typeof(decimal)) &&
                Types[1].Equals(typeof(decimal))) ? typeof(decimal) : typeof(double);
        }

        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool bRes = true;

            for (int i = 0; i <= Types.GetUpperBound(0); i++)
            {
                if (!TypeConverter.CanConvert(Types[i], typeof(decimal)) &&
                !TypeConverter.CanConvert(Types[i], typeof(double)) &&
                !Types[i].Equals(typeof(DBNull)))
                {
                    InvalidArgument = i;
                    bRes = false;
                }
            }

            return bRes;
        }

        public override object Evaluate(object[] Values)
        {
            double dArg1 = Convert.ToDouble(Values[0]);
            // The root degree is rounded to int, then compared below with its exact double value
            // so that fractional degrees are rejected rather than silently rounded.
            int nArg2 = Convert.ToInt32(Values[1]);
            
            // Example: ROOT(16, 2.5) throws InvalidArgumentException, because 2.5 rounds to 2,
            // which differs from 2.5.
            if (nArg2 != Convert.ToDouble(Values[1]))
                throw new InvalidArgumentException();

            // Even roots of negative numbers are rejected; odd ones pass on to the sign-preserving
            // formula.
            if (dArg1 < 0 && nArg2 % 2 == 0)
                throw new SqrtNegNumberException();

            // Computes sign(x) * |x|^(1/n). Example: ROOT(-27, 3) = -1 * 27^(1/3) ≈ -3. Since
            // Math.Sign(0) is 0, a zero number yields 0.
            return (Values[0].GetType().Equals(typeof(decimal)) &&
                Values[1].GetType().Equals(typeof(decimal))) ?
                (object)Convert.ToDecimal(Math.Sign(dArg1) * 
                Math.Pow(Math.Abs(dArg1), 1.0 / nArg2)) : 
                Math.Sign(dArg1) * Math.Pow(Math.Abs(dArg1), 1.0 / nArg2);
        }

        /// <summary>
        /// Reports per argument position whether a type is accepted. Position 0 accepts any type,
        /// position 1 needs a type convertible to double or decimal, and any other position falls
        /// through to false.
        /// </summary>
        protected override bool InputTypeSupported(Type Type, int Index)
        {
            bool bRes = false;

            switch (Index)
            {
                case 0:
                    bRes = true;
                    break;
                case 1:
                    bRes = TypeConverter.CanConvert(Type, typeof(double)) ||
                            TypeConverter.CanConvert(Type, typeof(decimal));
                    break;
            }
            return bRes;
        }

        /// <summary>
        /// Linearizes ROOT only in two cases and otherwise gives up by returning null.
        /// </summary>
        public override PolynomLinear Linearize(List<PolynomLinear> aParams)
        {
            PolynomLinear argPol = aParams[0];
            PolynomLinear rootPol = aParams[1];
            // With both parameters constant, the root is computed at once through Evaluate, so its
            // domain checks and exceptions apply here too.
            if (argPol.IsConstant() && rootPol.IsConstant())
            {
                return new PolynomLinear(Evaluate(new object[] { argPol.Constant, rootPol.Constant }));
            }
            // A constant root equal to 1 is the identity, so the non-constant argument polynomial
            // is returned unchanged. Example: ROOT(x, 1) linearizes to x.
            if (!argPol.IsConstant() && rootPol.IsConstant() && PolynomLinear.EqualConstant(new object[] { rootPol.Constant, 1d }))
            {
                return aParams[0];
            }
            // Any other shape, such as ROOT(x, 2) or a non-constant root degree, has no linear
            // form here and yields null.
            return null;
        }
    }

    #endregion Trigs
}
