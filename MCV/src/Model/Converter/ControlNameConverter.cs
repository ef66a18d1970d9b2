/*
 * Turns a name typed into the property grid into a control name made unique within the control's
 * workbook model, accepting only string input. A missing instance or a multi-selection yields
 * null, and on any exception the typed value is logged and returned as is.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;

namespace MCV.Model.Converter
{
    public class ControlNameConverter : StringConverter
    {
        #region StringConverter Override
        public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
        {
            return (sourceType == typeof(string));
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                if (context.Instance == null) return null;
                // When several controls are selected at once, null is returned instead of a name.
                if (context.Instance.GetType().Equals(typeof(BaseControlModel[]))) return null;

                if (context.Instance is BaseControlModel)
                {
                    BaseControlModel control = context.Instance as BaseControlModel;
                    // string.Format turns a null value into an empty string; the control's current
                    // name is passed to getUniqueControlName along with the requested text.
                    string controlName = control.WorkBookView.Model.getUniqueControlName(string.Format("{0}", value), control.Name);

                    return controlName;
                }

                return null;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.E, ex.ToString());
                return value;
            }
        }
        #endregion
    }
}
