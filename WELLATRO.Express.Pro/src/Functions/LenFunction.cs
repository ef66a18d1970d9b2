using System;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the Len Function
    /// </summary>
    [Serializable()]
    public class LenFunction : Function
    {
        public LenFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get { return "LEN"; }
        }

        /// <summary>
        /// Returns the formula syntax
        /// </summary>
        public override string Syntax
        {
            get { return "LEN(string)"; }
        }

        /// <summary>
        /// Returns the function description
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.LenFunction);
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
            return typeof(Int32);
        }

        /// <summary>
        /// Checks if the given type is supported for arguments at the given index
        /// </summary>
        /// <param name="Type">Data type to check</param>
        /// <param name="Index">Index</param>
        /// <returns>Boolean to indicate whether given type is supported or not</returns>
        protected override bool InputTypeSupported(Type Type, int Index)
        {
            // Only index 0 is accepted, and it must be a string or DBNull.
            return (Index == 0 && 
                    (Type.Equals(typeof(string)) || 
                     Type.Equals(typeof(System.DBNull))));
        }

        /// <summary>
        /// Evaluates the function
        /// </summary>
        /// <param name="Values">Values to evaluate</param>
        /// <returns>Result of the function as int</returns>
        public override object Evaluate(object[] Values)
        {
            // Convert.ToString turns DBNull into an empty string, so LEN of DBNull is 0 rather
            // than an error. LEN("abc") is 3.
            String strValue = Convert.ToString(Values[0]);
            // Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
            // counts as 2.
            return (strValue.Length);
        }
    }
}
