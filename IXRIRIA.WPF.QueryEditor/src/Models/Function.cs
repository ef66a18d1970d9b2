using System.Collections.Generic;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// Read-only from outside once built, except that Parameters returns the same dictionary passed
    /// to the constructor, so changes made to it by either side show through.
    /// </summary>
    public class Function
    {
        /// <summary>
        /// Function Parameters.
        /// </summary>
        private Dictionary<string, string> parameters = null;

        /// <summary>
        /// Function Name.
        /// </summary>
        private string name = string.Empty;

        /// <summary>
        /// Function Description.
        /// </summary>
        private string description = string.Empty;

        /// <summary>
        /// parameters may be null, and Parameters then returns null.
        /// </summary>
        public Function(string name,string description,Dictionary<string,string> parameters)
        {
            this.name = name;
            this.description = description;
            this.parameters = parameters;
        }

        /// <summary>
        /// Function Name.
        /// </summary>
        public string Name { get { return this.name; } }

        /// <summary>
        /// Function Description.
        /// </summary>
        public string Description { get { return this.description; } }

        /// <summary>
        /// Function Parameters.
        /// </summary>
        public Dictionary<string, string> Parameters { get { return this.parameters; } }
    }
}
