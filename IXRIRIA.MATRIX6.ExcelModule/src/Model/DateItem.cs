using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// The date picked in the date form (XAPI.ShowDateForm) and its text in the form's display format.
    /// </summary>
    [ComVisible(true)]
    public class DateItem
    {
        public DateItem(DateTime value, string displayFormat)
        {
            Value = value;
            Text = string.IsNullOrEmpty(displayFormat) ? value.ToShortDateString() : value.ToString(displayFormat);
        }

        public DateTime Value { get; private set; }

        public string Text { get; private set; }
    }
}
