using System;
using WELLATRO.Express.Pro.Constants;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implencts DatePart function
    /// </summary>
    [Serializable()]
    public class DatePartFunction : Function
    {
        public DatePartFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get { return "DATEPART"; }
        }

        /// <summary>
        /// Returns the formula syntax
        /// </summary>
        public override string Syntax
        {
            get { return "DATEPART(interval, date [, firstdayofweek [,firstweekofyear]])"; }
        }

        /// <summary>
        /// Returns the function description
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.DatePartFunction);
            }
        }

        /// <summary>
        /// Returns the function group type
        /// </summary>
        public override Constants.GroupType Group
        {
            get
            {
                return (GroupType.DateAndTime);
            }
        }

        /// <summary>
        /// Checks whether the function supports the given number of arguments or not
        /// </summary>
        /// <param name="nCount">Number of arguments</param>
        /// <returns>Boolean of true if function supports it </returns>
        public override bool MultArgsSupported(int nCount)
        {
            // Accepts the interval and the date, plus an optional first day of week and then an
            // optional first week of year. The fourth argument can only be given together with the
            // third.
            return (nCount >= 2 && nCount <= 4);
        }

        /// <summary>
        /// Checks if the given type is supported for argument at the given index
        /// </summary>
        /// <param name="Type">Data type to check</param>
        /// <param name="Index">Index</param>
        /// <returns>Boolean value to indicate whether given type is supported or not</returns>
        protected override bool InputTypeSupported(Type Type, int Index)
        {
            bool blnResult = false;
            // Index 0 accepts a numeric value, a DateInterval value or a string. Numeric values
            // are checked for being whole and defined only in Evaluate, not here.
            switch (Index)
            {
                case 0:
                    blnResult = TypeConverter.CanConvert(Type, typeof(double)) ||
                                Type.Equals(typeof(Constants.DateInterval)) ||
                                Type.Equals(typeof(string));
                    break;
                case 1:
                    // The date argument must already be a DateTime or DBNull. No conversion from
                    // text or numbers is accepted at this position.
                    blnResult = Type.Equals(typeof(DateTime)) ||
                                Type.Equals(typeof(System.DBNull));
                    break;
                case 2:
                    blnResult = TypeConverter.CanConvert(Type, typeof(double)) ||
                                Type.Equals(typeof(Constants.FirstDayOfWeek));
                    break;
                case 3:
                    blnResult = TypeConverter.CanConvert(Type, typeof(double)) ||
                                Type.Equals(typeof(Constants.FirstWeekOfYear));
                    break;
            }
            return (blnResult);
        }

        /// <summary>
        /// Evaluates the function
        /// </summary>
        /// <param name="Values">Values to evaluate</param>
        /// <returns>Results of function as int</returns>
        public override object Evaluate(object[] Values)
        {
            // A string interval skips the enum checks below and is passed as it stands to the
            // string overload of the Visual Basic DatePart.
            bool blnIsStringModifier = Values[0].GetType().Equals(typeof(string));
            double dblInterval=0; 
            string strModifier = "";

            if (Values[0].GetType().Equals(typeof(Constants.DateInterval)))
            {
                // An enum argument is already a defined value, so it needs no range check.
                dblInterval = Convert.ToDouble((Constants.DateInterval)Values[0]);
            }
            else if (!blnIsStringModifier)
            {
                // Rounding to Int32 and comparing back rejects fractional input. For example, 3.0
                // passes if 3 is a defined DateInterval, but 2.5 rounds to 2, differs from 2.5,
                // and throws.
                dblInterval = Convert.ToDouble(Convert.ToInt32(Values[0]));
                if (!dblInterval.Equals(Convert.ToDouble(Values[0])) || !Enum.IsDefined(typeof(Constants.DateInterval), (Constants.DateInterval)dblInterval))
                {
                    throw new Exceptions.InvalidArgumentException();
                }
            }
            else
            {
                strModifier = Convert.ToString(Values[0]);
            }

            double dblFirstDayOfWeek;
            Microsoft.VisualBasic.FirstDayOfWeek enumFirstDayOfWeek;
            // An upper bound of 2 or more means a third argument, the first day of week, was
            // given.
            if (Values.GetUpperBound(0) >= 2)
            {
                if (Values[2].GetType().Equals(typeof(Constants.FirstDayOfWeek)))
                {
                    dblFirstDayOfWeek = Convert.ToDouble((Constants.FirstDayOfWeek)Values[2]);
                }
                else
                {
                    dblFirstDayOfWeek = Convert.ToDouble(Convert.ToInt32(Values[2]));
                    if (!dblFirstDayOfWeek.Equals(Convert.ToDouble(Values[2])) || !Enum.IsDefined(typeof(Constants.FirstDayOfWeek), (Constants.FirstDayOfWeek)dblFirstDayOfWeek))
                    {
                        throw new Exceptions.InvalidArgumentException();
                    }
                }
                // The numeric value is reused as the Visual Basic enum. Constants.FirstDayOfWeek
                // values must therefore keep the same numbers as
                // Microsoft.VisualBasic.FirstDayOfWeek.
                enumFirstDayOfWeek = (Microsoft.VisualBasic.FirstDayOfWeek)dblFirstDayOfWeek;
            }
            else
            {
                // Default when the argument is omitted.
                enumFirstDayOfWeek = Microsoft.VisualBasic.FirstDayOfWeek.Sunday;
            }

            double dblFirstWeekOfYear;
            Microsoft.VisualBasic.FirstWeekOfYear enumFirstWeekOfYear;
            // An upper bound of exactly 3 means all four arguments were given.
            if (Values.GetUpperBound(0) == 3)
            {
                if (Values[3].GetType().Equals(typeof(Constants.FirstWeekOfYear)))
                {
                    dblFirstWeekOfYear = Convert.ToDouble((Constants.FirstWeekOfYear)Values[3]);
                }
                else
                {
                    dblFirstWeekOfYear = Convert.ToDouble(Convert.ToInt32(Values[3]));
                    if (!dblFirstWeekOfYear.Equals(Convert.ToDouble(Values[3])) || !Enum.IsDefined(typeof(Constants.FirstWeekOfYear), (Constants.FirstWeekOfYear)dblFirstWeekOfYear))
                    {
                        throw new Exceptions.InvalidArgumentException();
                    }
                }
                // Same numeric mapping rule as above, between Constants.FirstWeekOfYear and
                // Microsoft.VisualBasic.FirstWeekOfYear.
                enumFirstWeekOfYear = (Microsoft.VisualBasic.FirstWeekOfYear)dblFirstWeekOfYear;
            }
            else
            {
                // Default when the argument is omitted.
                enumFirstWeekOfYear = Microsoft.VisualBasic.FirstWeekOfYear.Jan1;
            }
            
            // This conversion sits outside the try block, so a failure here is not remapped to the
            // engine's out-of-range exception.
            DateTime date = Convert.ToDateTime(Values[1]);
            int nResult;
            // ArgumentException from DatePart, including its subclass ArgumentOutOfRangeException,
            // becomes the engine's ArgumentOutOfRangeException.
            try
            {
                if (blnIsStringModifier)
                {
                    nResult = Microsoft.VisualBasic.DateAndTime.DatePart(strModifier, date, enumFirstDayOfWeek, enumFirstWeekOfYear);
                }
                else
                {
                    // Like the other enums, Constants.DateInterval values must match
                    // Microsoft.VisualBasic.DateInterval numerically for this cast to select the
                    // right part.
                    nResult = Microsoft.VisualBasic.DateAndTime.DatePart((Microsoft.VisualBasic.DateInterval)dblInterval, date, enumFirstDayOfWeek, enumFirstWeekOfYear);
                }
            }
            catch(ArgumentException)
            {
                throw new Exceptions.ArgumentOutOfRangeException();
            }
            return (nResult);
        }

        /// <summary>
        /// Returns the linearized polynom of the function
        /// </summary>
        /// <param name="aValueStack">Arguments as PolynomLinear stack</param>
        /// <returns>The linearized polynom</returns>
        public override PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            // Returns null, so there is no linear form for this function.
            return (null);
        }
    }
    
    /// <summary>
    /// Implements the Date function
    /// </summary>
    [Serializable()]
    public class DateFunction : Function
    {
        public DateFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get { return "DATE"; }
        }

        /// <summary>
        /// Returns the formula syntax
        /// </summary>
        public override string Syntax
        {
            get { return "DATE(int_year, int_month, int_day [, int_hour, int_minute, int_second])"; }
        }

        /// <summary>
        /// Returns the function description
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.DateFunction);
            }
        }

        /// <summary>
        /// Returns the function group type
        /// </summary>
        public override Constants.GroupType Group
        {
            get
            {
                return (GroupType.DateAndTime);
            }
        }

        /// <summary>
        /// Checks whether the function supports the given number of arguments or not
        /// </summary>
        /// <param name="nCount">Number of arguments</param>
        /// <returns>Boolean of true if function supports it </returns>
        public override bool MultArgsSupported(int nCount)
        {
            // Three arguments build a date at midnight, and six add the time. Four or five
            // arguments are rejected.
            return (nCount == 3 || nCount == 6);
        }

        /// <summary>
        /// Returns the return type of the function
        /// </summary>
        /// <param name="Types">Types of argument</param>
        /// <returns>The return type of the function</returns>
        public override Type GetReturnType(Type[] Types)
        {
            return typeof(System.DateTime);
        }

        /// <summary>
        /// Checks if the given type is supported for arguments at the given index
        /// </summary>
        /// <param name="Type">Data type to check</param>
        /// <param name="Index">Index</param>
        /// <returns>Boolean value to indicate whether given type is supported or not </returns>
        protected override bool InputTypeSupported(Type Type, int Index)
        {
            // Every position takes a number or DBNull. Fractions are allowed here and are rounded
            // in Evaluate.
            return TypeConverter.CanConvert(Type, typeof(decimal)) ||
                   TypeConverter.CanConvert(Type, typeof(double)) ||
                   Type.Equals(typeof(System.DBNull));
        }

        /// <summary>
        /// Evaluates the function
        /// </summary>
        /// <param name="Values">Values to evaluate</param>
        /// <returns>Result of function as DateTime</returns>
        public override object Evaluate(object[] Values)
        {
            DateTime result;
            try
            {
                // Convert.ToInt32 rounds half to even, so month 2.5 becomes 2 and 3.5 becomes 4. A
                // value beyond the Int32 range throws OverflowException, which is not remapped.
                int nYear = Convert.ToInt32(Values[0]);
                int nMonth = Convert.ToInt32(Values[1]);
                int nDay = Convert.ToInt32(Values[2]);

                // An upper bound of 2 means only year, month and day were passed.
                if (Values.GetUpperBound(0) == 2)
                {
                    result = new DateTime(nYear, nMonth, nDay);
                }
                else
                {
                    int nHour = Convert.ToInt32(Values[3]);
                    int nMinute = Convert.ToInt32(Values[4]);
                    int nSecond = Convert.ToInt32(Values[5]);

                    result = new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // The DateTime constructor rejects impossible combinations, such as day 30 in
                // February or hour 24. Those errors surface as the engine's exception.
                throw new Exceptions.ArgumentOutOfRangeException();
            }
            return (result);
        }

        /// <summary>
        /// Returns the linearized polynom of the function
        /// </summary>
        /// <param name="aValueStack">Arguments as PolynomLinear stack</param>
        /// <returns>The linearized polynom</returns>
        public override PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            // Returns null, so there is no linear form for this function.
            return (null);
        }
    }    
}
