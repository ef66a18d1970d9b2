/*
 * Holds a named variable with a string value and a declared enDataType, all set through the
 * constructor. The value stays text whatever the type, with no conversion or check.
 */
using IXRIRIA.MATRIX6.WorkFlowCore;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    public class VariableProperty
    {
        public string Name
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }

        public enDataType DataType
        {
            get;
            set;
        }

        public VariableProperty(string name, string value, enDataType type)
        {
            Name = name;
            Value = value;
            DataType = type;
        }
    }
}
