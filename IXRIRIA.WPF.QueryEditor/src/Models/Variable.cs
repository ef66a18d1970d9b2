/*
 * Holds a named query variable, its VariableType and an initial value, with constructors chained
 * so each longer one builds on the shorter one.
 */
using IXRIRIA.WPF.QueryEditor.Enumerations;


namespace IXRIRIA.WPF.QueryEditor.Models
{
    public class Variable
    {
        /// <summary>
        /// Variable Name.
        /// </summary>
        private string strName = string.Empty;

        /// <summary>
        /// Variable Name.
        /// </summary>
        public string Name { get { return this.strName; } set { this.strName = value; } }

        /// <summary>
        /// Variable Type.
        /// </summary>
        private VariableType type = VariableType.String;

        /// <summary>
        /// Variable Type.
        /// </summary>
        public VariableType Type { get { return this.type; } set { this.type = value; } }

        /// <summary>
        /// Initial Value.
        /// </summary>
        object initValue = null;

        /// <summary>
        /// Initial Value.
        /// </summary>
        public object InitValue { get { return this.initValue; } set { this.initValue = value; } }

        public Variable() : base() { }

        /// <summary>
        /// Without a given value, the initial value becomes an empty string, while the
        /// parameterless constructor leaves it null.
        /// </summary>
        public Variable(string name, VariableType type) : this()
        {
            this.strName = name;
            this.type = type;
            this.initValue = string.Empty;
        }

        /// <summary>
        /// Runs the two-argument constructor first, so its empty-string default is then overwritten
        /// by the given value, which may be null.
        /// </summary>
        public Variable(string name, VariableType type, object initValue) : this(name, type)
        {
            this.initValue = initValue;
        }
    }
}
