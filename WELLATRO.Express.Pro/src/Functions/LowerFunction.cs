using System;
using WELLATRO.Express.Pro.Constants;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the Lower function
    /// </summary>
    [Serializable()]
    public class LowerFunction : Function
    {
        public LowerFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get { return "LOWER"; }
        }

        /// <summary>
        /// Returns the syntax of the formula
        /// </summary>
        public override string Syntax
        {
            get { return "LOWER(string)"; }
        }

        /// <summary>
        /// Returns the function description
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.LowerFunction);
            }
        }

        /// <summary>
        /// Returns the function group type
        /// </summary>
        public override Constants.GroupType Group
        {
            get
            {
                return (GroupType.Text);
            }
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
        /// Checks if the given types is supported for arguments at given index
        /// </summary>
        /// <param name="Type">Data type to check</param>
        /// <param name="Index">Index</param>
        /// <returns>Boolean value to indicate whether given type is supported or not</returns>
        protected override bool InputTypeSupported(Type Type, int Index)
        {
            // Only index 0 is accepted, and it must be a string or DBNull.
            return (Index == 0 && 
                    (Type.Equals(typeof(String)) || 
                     Type.Equals(typeof(System.DBNull))));
        }

        /// <summary>
        /// Evaluates the function
        /// </summary>
        /// <param name="Values">Values to evaluate</param>
        /// <returns>Result of the function as string</returns>
        public override object Evaluate(object[] Values)
        {
            // DBNull becomes an empty string here, so the result is an empty string rather than an
            // error.
            String strValue = Convert.ToString(Values[0]);
            
            // ToLower uses the current thread culture, so the same text can map differently on
            // machines with different cultures.
            return (strValue.ToLower());
        }
    }
}
