/*
 * Models a named SQL variable with a type and an initial value; VariableType lists the types, with
 * Char and Number as aliases.
 */
using System;

namespace IXRIRIA.MATRIX.QueryEditor.Helper.Parser
{
    /// <summary>
    /// Variable Type Enum
    /// </summary>
    public enum VariableType
    {
        None,
        /// <summary>
        /// String Type
        /// </summary>
        String,

        /// <summary>
        /// Numeric Type
        /// </summary>
        Numeric,
        /// <summary>
        /// Char and Number equal String and Numeric, so comparisons and switches treat each pair as
        /// one value.
        /// </summary>
        Char = String,
        Number = Numeric,
    }

    /// <summary>
    /// SQL 변수 클래스
    /// </summary>
    public class Variable
    {
        private string strName = string.Empty;
        /// <summary>
        /// 이름
        /// </summary>
        public string Name
        {
            get { return strName; }
            set { strName = value; }
        }

        private VariableType type = VariableType.String;
        /// <summary>
        /// 타입
        /// </summary>
        public VariableType Type
        {
            get { return type; }
            set { type = value; }
        }

        private object initValue = null;

        /// <summary>
        /// 초기값
        /// </summary>
        public object InitValue
        {
            get { return initValue; }
            set { initValue = value; }

        }

        /// <summary>
        /// The parameterless constructor leaves Name empty, Type String and InitValue null, whereas
        /// the named constructors start InitValue at an empty string.
        /// </summary>
        public Variable()
        {

        }

        public Variable(string name, VariableType type)
            : this()
        {
            strName = name;
            this.type = type;
            this.initValue = string.Empty;
        }

        public Variable(string name, VariableType type, object initValue)
            : this(name, type)
        {
            // The two-argument constructor runs first, so its empty-string default is then
            // replaced by the given value, which may be null.
            this.initValue = initValue;
        }
    }
}
