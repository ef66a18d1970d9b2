using System;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the Trim function
    /// </summary>
    [Serializable()]
    public class TrimFunction : Function
    {
        public TrimFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get { return "TRIM"; }
        }

        /// <summary>
        /// Returns the formula syntax
        /// </summary>
        public override string Syntax
        {
            get { return "TRIM(string)"; }
        }

        /// <summary>
        /// Returns the function description
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.TrimFunction);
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
        /// <param name="Types">Types of the argument</param>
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
        /// <returns>Boolean value to indicate whether given type is suppported or not</returns>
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
        /// <returns>Results of the formula</returns>
        public override object Evaluate(object[] Values)
        {
            // DBNull becomes an empty string here, so TRIM of DBNull is an empty string.
            String strValue = Convert.ToString(Values[0]);
            // Removes whitespace at both ends only, so "  ab c " becomes "ab c". Inner spaces are
            // kept.
            return (strValue.Trim());
        }
    }
}
