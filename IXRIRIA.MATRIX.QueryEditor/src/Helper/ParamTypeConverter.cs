/*
 * One-way binding converter that shows a parser variable type as text. Numeric becomes "Numeric"
 * and every other value becomes "String".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    public class ParamTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string type = null;

            // The unboxing cast requires value to be a Parser.VariableType; any other type throws.
            if ((Parser.VariableType)value == Parser.VariableType.Numeric) 
            {
                type = "Numeric";
            }
            else
            {
                type = "String";
            }
            return type;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
