/*
 * Property-grid support for ColorEx values. The converter builds a ColorEx from a string, a
 * ColorEx, or a drawing or WPF colour, and turns a ColorEx into its string form. The editor opens
 * a modal Windows Forms colour dialog seeded from the current value and returns the picked colour.
 * Each method returns null instead of throwing when something fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;

using System.Windows.Forms.Design;

namespace MCV.Model.Converter
{
    public class ColorTypeConverter : TypeConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // A null value makes GetType throw, and the catch turns that into null.
                // Unrecognised types also give null.
                if (value.GetType() == typeof(string))
                {
                    return new ColorEx((string)value);
                }
                else if (value is ColorEx)
                {
                    return value as ColorEx;
                }
                else if (value is Color)
                {
                    return new ColorEx((Color)value);
                }
                else if (value is System.Windows.Media.Color)
                {
                    return new ColorEx((System.Windows.Media.Color)value);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            try
            {
                // Only ColorEx to string is handled. Every other destination type or value gives
                // null; the base converter is not asked.
                if (destType == typeof(string) && value is ColorEx)
                {
                    ColorEx c = (ColorEx)value;
                    return c.ToString();
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
    }
    public class ColorTypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                // The service is cached in a field, so with a null provider the service from an
                // earlier call is still used.
                if (provider != null)
                    service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    // A value that is not a ColorEx makes this cast throw, and the method then
                    // returns null.
                    ColorEx selectedColor = (ColorEx)value;
                    System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog();
                    if (selectedColor != null)
                    {
                        dlg.Color = selectedColor.getColor();
                    }
                    // The dialog result is not checked, so the returned ColorEx is built from the
                    // dialog's current colour however it was closed.
                    dlg.ShowDialog();
                    value = new ColorEx(dlg.Color);
                }
                return value;
            }
            catch
            {
                return null;
            }
        }
    }

}
