/*
 * Property-grid converter that limits a string property to a drop-down of connection names taken
 * from the DocumentEntity being edited.
 */
using System;
using IxriRia.Meta.Biz;
using System.ComponentModel;

namespace IxriRia.Meta.UserControl.PropertieClass.Converters
{
    /// <summary>
    /// ConnectionNameEditor 的摘要说明
    /// </summary>
    public class ConnectionNameEditor : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive values make the grid accept only listed names, not free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override
        System.ComponentModel.TypeConverter.StandardValuesCollection
        GetStandardValues(ITypeDescriptorContext context)
        {
            // Any other edited object gets an empty list, so nothing can be chosen.
            if (context.Instance is DocumentEntity)
            {
                DocumentEntity entity = context.Instance as DocumentEntity;
                return new StandardValuesCollection(entity.getConnectionList());
            }
            return new StandardValuesCollection(new String[0]);
        }
    }
}
