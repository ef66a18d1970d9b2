using System;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the Mid function
    /// </summary>
    [Serializable()]
    public class MidFunction : Function
    {
        public MidFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get { return "MID"; }
        }

        /// <summary>
        /// Returns the syntax of the formula
        /// </summary>
        public override string Syntax
        {
            get { return "MID(string, nFirst, nCount)"; }
        }

        /// <summary>
        /// Returns the description of the function
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.MidFunction);
            }
        }

        /// <summary>
        /// Returns the function type
        /// </summary>
        public override Constants.GroupType Group
        {
            get
            {
                return (Constants.GroupType.Text);
            }
        }

        /// <summary>
        /// Checks whether the function supports the given number of arguments or not
        /// </summary>
        /// <param name="nCount">Number of arguments</param>
        /// <returns>Boolean value to indicate whether the function supports it</returns>
        public override bool MultArgsSupported(int nCount)
        {
            // Exactly three arguments are required: the text, the start and the count.
            return (nCount == 3);
        }

        /// <summary>
        /// Returns the return type of the function
        /// </summary>
        /// <param name="Types">Given types to calculate return type</param>
        /// <returns>Type of return</returns>
        public override Type GetReturnType(Type[] Types)
        {
            return typeof(String);
        }

        /// <summary>
        /// Checks if the given type is supported for argument at the given index
        /// </summary>
        /// <param name="Type">Data type to check</param>
        /// <param name="Index">Index</param>
        /// <returns>True for supported type and false for unsupported</returns>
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
                // Start and count share the same numeric rule and are rounded to Int32 in
                // Evaluate.
                case 2:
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
        /// <returns>Results of function as string</returns>
        public override object Evaluate(object[] Values)
        {
            String strValue = Convert.ToString(Values[0]);
            // The start is zero-based, because it goes straight to String.Substring.
            Int32 nFirst = Convert.ToInt32(Values[1]);
            Int32 nCount = Convert.ToInt32(Values[2]);
            try
            {
                // Requires start >= 0, count >= 0 and start + count <= length. MID("abcde", 1, 3)
                // gives "bcd", and MID("abcde", 3, 3) raises the engine's out-of-range exception.
                return (strValue.Substring(nFirst, nCount));
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new Exceptions.ArgumentOutOfRangeException();
            }
        }
    }
}
