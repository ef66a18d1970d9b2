/*
 * Gives a property grid a closed drop-down of field choices. Both overrides below return true, so
 * only the listed strings can be chosen.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace IxriRia.Meta.UserControl.PropertieClass.Converters
{
    public class BaseFieldSelectEditor : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;

        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> list = new List<string>();
            // The empty first entry lets the user clear the value. For any instance other than a
            // MetaFieldItemEntity, it is the only choice.
            list.Add("");

            if (context.Instance is MetaFieldItemEntity)
            {
                MetaFieldItemEntity entity = context.Instance as MetaFieldItemEntity;

                IxriRia.Meta.Doc.MetaFieldDocument doc = entity.Document;

                foreach (IxriRia.Meta.Doc.MetaFieldItem item in doc.MetaFieldCollection)
                {
                    // Only fields in the BU category are offered, each as "[Id] Name". For
                    // example, Id 7 with Name Amount gives "[7] Amount".
                    if(item.Category == IxriRia.Meta.Const.enMetaFieldCategory.BU)
                        list.Add("[" + item.Id + "]" + " " + item.Name);
                }
                return new TypeConverter.StandardValuesCollection(list);
            }
            else
            {
                return new TypeConverter.StandardValuesCollection(list);
            }
        }
    }
}
