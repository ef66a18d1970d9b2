using System;
using WELLATRO.Express.Pro.Constants;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the Upper Function
    /// </summary>
    [Serializable()]
    public class UpperFunction : Function
    {
        public UpperFunction()
        {
        }

        /// <summary>
        /// Returns the name of the function
        /// </summary>
        public override string Name
        {
            get { return "UPPER"; }
        }

        /// <summary>
        /// Returns the syntax of the function
        /// </summary>
        public override string Syntax
        {
            get { return "UPPER(string)"; }
        }

        /// <summary>
        /// Returns the function description
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.UpperFunction);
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
        /// Checks if the given type is supported for arguments at the given index
        /// </summary>
        /// <param name="Type">Data type to check</param>
        /// <param name="Index">Index</param>
        /// <returns>Boolean to indicate whether given type is supported or not</returns>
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
        /// <returns>Result of function as string</returns>
        public override object Evaluate(object[] Values)
        {
            // DBNull becomes an empty string here, so the result is an empty string rather than an
            // error.
            String strValue = Convert.ToString(Values[0]);
            
            // ToUpper uses the current thread culture, so the same text can map differently on
            // machines with different cultures.
            return (strValue.ToUpper());
        }
    }
}
