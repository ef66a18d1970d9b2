using System;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the ToNumber function
    /// </summary>
    [Serializable()]
    public class ToNumberFunction : Function
    {
        public ToNumberFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get { return "ToNumber"; }
        }

        /// <summary>
        /// Returns the function syntax
        /// </summary>
        public override string Syntax
        {
            get { return "ToNumber(string)"; }
        }

        /// <summary>
        /// Returns the function description
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.ToNumberFunction);
            }
        }

        /// <summary>
        /// Returns the function group type
        /// </summary>
        public override Constants.GroupType Group
        {
            get
            {
                return (Constants.GroupType.Text);
            }
        }

        /// <summary>
        /// Returns the return type of the function
        /// </summary>
        /// <param name="Types">Types of arguments</param>
        /// <returns>The return type of the function</returns>
        public override Type GetReturnType(Type[] Types)
        {
            return typeof(double);
        }

        /// <summary>
        /// Validates the function with the given types
        /// </summary>
        /// <param name="Types">Types to validate with</param>
        /// <param name="InvalidArgument">Index of the invalid argument</param>
        /// <returns>True if function can be validated, false otherwise</returns>
        public override bool Validate(Type[] Types, out Int32 InvalidArgument)
        {
            InvalidArgument = -1;
            bool blnResult = true;

            // Anything convertible to string, or DBNull, passes validation. Whether the text
            // parses as a number is only known at evaluation time.
            if (!TypeConverter.CanConvert(Types[0], typeof(string)) &&
                !Types[0].Equals(typeof(System.DBNull)))
            {
                InvalidArgument = 0;
                blnResult = false;
            }

            return (blnResult);
        }

        /// <summary>
        /// Evaluates the function
        /// </summary>
        /// <param name="Values">Values to evaluate</param>
        /// <returns>Results of the function as double</returns>
        public override object Evaluate(object[] Values)
        {
            // Parsing uses the current culture, so "1.5" and "1,5" may read differently. Text that
            // is not a number throws FormatException, which is not remapped.
            return (( System.Convert.ToDouble(Values[0]) ));
        }
    }
}
