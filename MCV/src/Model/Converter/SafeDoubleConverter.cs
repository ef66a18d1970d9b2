/*
 * Converters for numeric property-grid values whose ConvertFrom catches every exception and
 * returns a fallback. The five simple converters parse the value and clamp it or substitute a
 * default. The six layout converters also write the parsed number into the edited model, or into
 * each model of a multi-selection, through its setters. They then return the value the grid should
 * show. All derive from DoubleConverter, so conversion back to text keeps the base behaviour.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Globalization;

namespace MCV.Model.Converter
{
    public class SafeDoubleConverter : DoubleConverter
    {
        public SafeDoubleConverter()
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                return System.Convert.ToDouble(value);
            }
            catch (Exception ex)
            {
                return double.NaN;
            }
        }
    }
    public class SafeIntegerConverter : DoubleConverter
    {
        public SafeIntegerConverter()
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // Convert.ToInt32 rounds a boxed double to the nearest even value, so 2.5 gives 2
                // and 3.5 gives 4. The string "2.5" fails to parse, however, and gives 0, as does
                // overflow.
                return System.Convert.ToInt32(value);
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
    public class SafePlusIntegerConverter : DoubleConverter
    {
        public SafePlusIntegerConverter()
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // Negative input flips sign, so -7 gives 7. int.MinValue makes Math.Abs throw,
                // which also yields 0.
                return Math.Abs(System.Convert.ToInt32(value));
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
    public class SafePlusDoubleConverter : DoubleConverter
    {
        public SafePlusDoubleConverter()
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // Negative input clamps to 0.0, so -3.5 gives 0.0. The failure fallback is a boxed
                // int 0, not a double.
                return Math.Max(0.0, System.Convert.ToDouble(value));
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
    public class FontSizeConverter : DoubleConverter
    {
        public FontSizeConverter()
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // Clamps to 2 through 100: 1 gives 2.0, 250 gives 100.0 and 12 stays 12.0.
                // Unparseable input falls back to the system message font size.
                return Math.Min(100, Math.Max(2.0,System.Convert.ToDouble(value)));
            }
            catch (Exception ex)
            {
                return SystemFonts.MessageFontSize;
            }
        }
    }
    public class WidthConverter : DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // Without an edited instance, the value is only parsed by the base converter and
                // no model is touched.
                if (context.Instance == null)
                    return base.ConvertFrom(context, culture, value);

                BaseControlModel model = null;
                double width = System.Convert.ToDouble(value);
                // The exact type is compared, so only an array created as BaseControlModel[] takes
                // the multi-selection path. An array of a derived element type matches neither
                // branch and gives null.
                if (context.Instance.GetType().Equals(typeof(BaseControlModel[])))
                {
                    var items = (context.Instance as BaseControlModel[]);
                    for (int i = 0; i < items.Length; i++)
                    {
                        model = items[i];
                        model.setWidth(width);
                    }
                    // The multi-selection path shows the parsed width. The single-model path reads
                    // Width back after setWidth, so the grid shows what the model stored.
                    return width;
                }
                else if (context.Instance is BaseControlModel)
                {
                    model = context.Instance as BaseControlModel;
                    model.setWidth(width);
                    return model.Width;
                }
                // Any other instance type gives null.
                return null;
            }
            catch (Exception ex)
            {
                // Parse errors and setter exceptions are logged, and null is returned.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERR, ex.ToString());
                return null;
            }
        }
    }
    public class HeightConverter : DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // Without an instance, the height is only parsed and no model changes.
                if (context.Instance == null)
                    return base.ConvertFrom(context, culture, value);

                BaseControlModel model = null;
                double height = System.Convert.ToDouble(value);
                // Only an exact BaseControlModel[] takes the multi-selection path, and every model
                // gets the same height.
                if (context.Instance.GetType().Equals(typeof(BaseControlModel[])))
                {
                    var items = (context.Instance as BaseControlModel[]);
                    for (int i = 0; i < items.Length; i++)
                    {
                        model = items[i];
                        model.setHeight(height);
                    }
                    // The parsed height is shown for a multi-selection; a single model shows its
                    // Height read back after setHeight.
                    return height;
                }
                else if (context.Instance is BaseControlModel)
                {
                    model = context.Instance as BaseControlModel;
                    model.setHeight(height);
                    return model.Height;
                }
                return null;
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERR, ex.ToString());
                return null;
            }
        }
    }
    public class LeftConverter : DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // Without an instance, the base converter parses the value and no model changes.
                if (context.Instance == null)
                    return base.ConvertFrom(context, culture, value);

                BaseControlModel model = null;
                double left = System.Convert.ToDouble(value);
                if (context.Instance.GetType().Equals(typeof(BaseControlModel[])))
                {
                    var items = (context.Instance as BaseControlModel[]);
                    for (int i = 0; i < items.Length; i++)
                    {
                        model = items[i];
                        model.setLeft(left);
                    }
                    // Only the displayed value is clamped. For -15 the grid shows 0, but each
                    // model receives -15 through setLeft.
                    return Math.Max(0, left);
                }
                else if (context.Instance is BaseControlModel)
                {
                    model = context.Instance as BaseControlModel;
                    model.setLeft(left);
                    return model.Left;
                }
                // Other instance types get the input echoed back, while failures are logged and
                // give NaN.
                return value;
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERR, ex.ToString());
                return double.NaN;
            }
        }
    }
    public class TopConverter : DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                if (context.Instance == null)
                    return base.ConvertFrom(context, culture, value);

                BaseControlModel model = null;
                double top = System.Convert.ToDouble(value);
                if (context.Instance.GetType().Equals(typeof(BaseControlModel[])))
                {
                    var items = (context.Instance as BaseControlModel[]);
                    for (int i = 0; i < items.Length; i++)
                    {
                        model = items[i];
                        model.setTop(top);
                    }
                    // As with left, each model receives the unclamped top through setTop, and only
                    // the shown value is floored at 0.
                    return Math.Max(0, top);
                }
                else if (context.Instance is BaseControlModel)
                {
                    model = context.Instance as BaseControlModel;
                    model.setTop(top);
                    return model.Top;
                }
                // Unmatched instance types return the input unchanged.
                return value;
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERR, ex.ToString());
                return double.NaN;
            }
        }
    }
    public class MinWidthConverter : DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                if (context.Instance == null)
                    return base.ConvertFrom(context, culture, value);

                BaseControlModel model = null;
                // The minimum width is assigned through the MinWidth property setter on each
                // model.
                double left = System.Convert.ToDouble(value);
                if (context.Instance.GetType().Equals(typeof(BaseControlModel[])))
                {
                    var items = (context.Instance as BaseControlModel[]);
                    for (int i = 0; i < items.Length; i++)
                    {
                        model = items[i];
                        model.MinWidth = left;
                    }
                    // Only the displayed value is floored at 0; the models receive the raw number.
                    return Math.Max(0, left);
                }
                else if (context.Instance is BaseControlModel)
                {
                    model = context.Instance as BaseControlModel;
                    model.MinWidth = left;
                    // A single model shows MinWidth read back after assignment.
                    return model.MinWidth;
                }
                return value;
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERR, ex.ToString());
                return double.NaN;
            }
        }
    }
    public class MinHeightConverter : DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                if (context.Instance == null)
                    return base.ConvertFrom(context, culture, value);

                BaseControlModel model = null;
                // The minimum height is assigned through the MinHeight property setter on each
                // model.
                double top = System.Convert.ToDouble(value);
                if (context.Instance.GetType().Equals(typeof(BaseControlModel[])))
                {
                    var items = (context.Instance as BaseControlModel[]);
                    for (int i = 0; i < items.Length; i++)
                    {
                        model = items[i];
                        model.MinHeight = top;
                    }
                    // For -4 the grid shows 0, while each model is given -4.
                    return Math.Max(0, top);
                }
                else if (context.Instance is BaseControlModel)
                {
                    model = context.Instance as BaseControlModel;
                    model.MinHeight = top;
                    return model.MinHeight;
                }
                return value;
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERR, ex.ToString());
                return double.NaN;
            }
        }
    }
}
