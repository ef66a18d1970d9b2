using System;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the IsNull function
    /// </summary>
    [Serializable()]
    public class IsNullFunction : IsDBNullFunction
    {
        /// <summary>
        /// Returns the name of the function
        /// </summary>
        public override string Name
        {
            get
            {
                // Only the name and syntax differ from IsDBNull. Evaluation and argument rules are
                // inherited unchanged.
                return "IsNull";
            }
        }

        /// <summary>
        /// Returns the foemula syntax
        /// </summary>
        public override string Syntax
        {
            get
            {
                return "IsNull(object)";
            }
        }

        public IsNullFunction()
        {
        }
    }
}
