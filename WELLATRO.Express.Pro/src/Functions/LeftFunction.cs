using System;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the Left function
    /// </summary>
    [Serializable()]
    public class LeftFunction : Function
    {
        public LeftFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get { return "LEFT"; }
        }

        /// <summary>
        /// Returns the syntax of the formula
        /// </summary>
        public override string Syntax
        {
            get { return "LEFT(string, nCount)"; }
        }

        /// <summary>
        /// Returns the description of the function
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.LeftFunction);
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
        /// Checks whether the function supports the given number of argumnets or not
        /// </summary>
        /// <param name="nCount">Number of arguments</param>
        /// <returns>Boolean value to indicate whether the function supports it</returns>
        public override bool MultArgsSupported(int nCount)
        {
            // Exactly two arguments are required: the text and the count.
            return (nCount == 2);
        }

        /// <summary>
        /// Returns the return type of the function
        /// </summary>
        /// <param name="Types">Types of arguments</param>
        /// <returns>The return type of the function</returns>
        public override Type GetReturnType(Type[] Types)
        {
            return typeof(String);
        }

        /// <summary>
        /// Checks if the given type is supported for argument at the given index
        /// </summary>
        /// <param name="Type">Data type to check</param>
        /// <param name="Index">Index</param>
        /// <returns>Boolean to indicate whether given type is supported or not</returns>
        protected override bool InputTypeSupported(Type Type, int Index)
        {
            bool blnResult = false;
            switch (Index)
            {
                case 0:
                    blnResult = Type.Equals(typeof(String)) ||
                                Type.Equals(typeof(System.DBNull));
                    break;
                case 1:
                    // The count may be any numeric type and is rounded to Int32 in Evaluate.
                    blnResult = TypeConverter.CanConvert(Type, typeof(double)) ||
                                TypeConverter.CanConvert(Type, typeof(decimal)) ||
                                Type.Equals(typeof(System.DBNull));
                    break;
            }

            return (blnResult);
        }

        /// <summary>
        /// Evaluates the function
        /// </summary>
        /// <param name="Values">Values to evaluate</param>
        /// <returns>Results of the function as string</returns>
        public override object Evaluate(object[] Values)
        {
            String strValue = Convert.ToString(Values[0]);
            // Rounds half to even, so a count of 2.5 becomes 2.
            Int32 nCount = Convert.ToInt32(Values[1]);
            try
            {
                // The count must lie between 0 and the text length. LEFT("abc", 2) gives "ab",
                // while LEFT("abc", 5) or a negative count raises the engine's out-of-range
                // exception instead of clamping.
                return (strValue.Substring(0, nCount));
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new Exceptions.ArgumentOutOfRangeException();
            }
        }
    }
}
