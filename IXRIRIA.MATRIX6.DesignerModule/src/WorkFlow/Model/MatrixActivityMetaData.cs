/*
 * Registers designer attributes for the workflow activities and defines a WPF value converter.
 * Register and RegisterAll both build one attribute table, filled here only by XLClearDesigner,
 * and add it to the global MetadataStore. ValueTypeConverter returns true for any input and null
 * when converting back.
 */
using System;
using System.ComponentModel.Design;
using System.Activities;
using System.Activities.Statements;
using System.Activities.Presentation.Metadata;
using System.Activities.Presentation.PropertyEditing;
using System.Activities.Validation;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL;


namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model
{
    //Matrix에서 Activity 리스트
    public sealed class MatrixActivityMetaData : IRegisterMetadata
    {
        public void Register()
        {
            RegisterAll();
        }

        public static void RegisterAll()
        {
            AttributeTableBuilder builder = new AttributeTableBuilder();

            XLClearDesigner.RegisterMetadata(builder);

            MetadataStore.AddAttributeTable(builder.CreateTable());
        }
    }

    #region Converters
    public class ValueTypeConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
                return true;
        }

        public object ConvertBack(object value,
             Type targetType,
             object parameter,
             System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
    #endregion
}
