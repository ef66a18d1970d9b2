using System.ComponentModel;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// The comparison operators a join condition may use, offered in the link's property grid.
    /// </summary>
    public class LinkInfoOperatorEditor : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new string[] { "=", "<>", ">", ">=", "<", "<=" });
        }
    }
}
