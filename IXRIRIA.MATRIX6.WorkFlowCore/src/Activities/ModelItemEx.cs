using System.Activities.Presentation.Model;
using System.Globalization;

namespace IXRIRIA.MATRIX6.WorkFlowCore.Activities
{
    /// <summary>
    /// Helpers for the values the activity designers edit.
    /// </summary>
    public static class ModelItemEx
    {
        /// <summary>True for a numeric value or a text that parses as a number in the current culture.</summary>
        public static bool IsNumber(object value)
        {
            if (value == null) return false;
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal) return true;
            double d;
            return double.TryParse(System.Convert.ToString(value), NumberStyles.Any, CultureInfo.CurrentCulture, out d);
        }
    
        /// <summary>The computed value of the item's property name (null when it has none).</summary>
        public static object GetPropertyValue(this ModelItem item, string name)
        {
            ModelProperty property = item == null ? null : item.Properties[name];
            return property == null ? null : property.ComputedValue;
        }
    }
}
