/*
 * Defines the shared model behind date picker controls. It stores the serialized settings (init
 * cell, linked cell, not-null flag, the control refreshed afterwards, and the macro). Derived
 * models must read and write the control value as a semicolon-separated string, and CheckNotNull
 * relies on that string. BindPropertyCollection maps a stored property collection onto the model
 * and adjusts width for older stored layouts. Static helpers parse date strings, clamp a date
 * between optional bounds, and turn a year-week format into an input mask.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using MCV.Common;
using MCV.Collection;
using MCV.MATRIX;
using MCV.Model;
using System.ComponentModel;
using System.Drawing.Design;
using MCV.Model.Converter;

namespace MCV.Controls
{
    /// <summary>
    /// DatePickerBaseModel 抽象类 DatePickerBetweenModel 继承
    /// </summary>
    [XmlType]
    public abstract class DatePickerBaseModel : BaseStyleControlModel, IInitCellSupport, IAfterRefreshSupport,ILinkedCellSupport,INotNullSupport  ,IMacroCallSupport
    {
        #region Attribute
        /// <summary>
        /// Backing fields for the serialized properties below; mAfterRefresh backs LinkedControl,
        /// which BindPropertyCollection reads from the AfterRefresh key.
        /// </summary>
        private string mInitCell;
        private string mLinkedCell;
        private bool mNotNull;
        private string mAfterRefresh;
        private string mMacro;
        #endregion

        #region Method
        /// <summary>
        /// 设置初始化日期值
        /// </summary>
        /// <param name="value">初始化日期</param>
        public abstract void setInitCellValue(string value);

        /// <summary>
        /// 通过实际值,设置控件值
        /// </summary>
        /// <param name="value">实际值</param>
        public abstract void setLinkedCellValue(string value);
        /// <summary>
        /// 取控件值
        /// 返回控件值,以日期格式：
        ///             DatePickerBetween 分号;分隔标识
        ///                               yyyyMMdd;yyyyMMdd
        /// </summary>
        /// <returns></returns>
        public abstract string getLinkedCellValue();

        /// <summary>
        /// Not serialized at this level; the DatePickerBetweenModel override redeclares it with
        /// XmlAttribute and pushes the flag into its attached control.
        /// </summary>
        [XmlIgnore]
        public abstract bool ReadOnly
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Layout and style defaults for a freshly created model; the (ws, ctl) constructor below
        /// chains only to the base class, so these defaults are not applied on that path.
        /// </summary>
        public DatePickerBaseModel()
        {
            Width = 100;
            Height = 23;
            MinHeight = 0;
            MinWidth = 0;

            FontStyle.Color = new ColorEx(Colors.Black);
            ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            BorderStyle.Border = new Thickness(1);
            BorderStyle.Color = new ColorEx(Colors.DarkGray);
        }
        public DatePickerBaseModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
        }
        #region Property
        [Category("Basic")]
        [Editor(typeof(MCV.Model.Converter.ExcelInitCellAddressEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string InitCell
        {
            get { return mInitCell; }
            set { mInitCell = value; }
        }

        [Category("Basic")]
        [Editor(typeof(MCV.Model.Converter.ExcelLinkedCellAddressEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string LinkedCell
        {
            get { return mLinkedCell; }
            set { mLinkedCell = value; }
        }

        [Category("Behavior")]
        [XmlAttribute]
        public bool NotNull
        {
            get { return mNotNull; }
            set { mNotNull = value; }
        }

        /// <summary>
        /// Fails when the control value is empty or when any semicolon-separated part is empty, so
        /// a range whose end half is blank (text ending in ";") counts as missing.
        /// </summary>
        public bool CheckNotNull()
        {
            string currentValue = this.getLinkedCellValue();
            if(string.IsNullOrEmpty(currentValue) || currentValue.Split(';').Count(x => string.IsNullOrEmpty(x)) > 0)
                return false;

           return true;
        }

        /// <summary>
        /// DatePickerBetweenModel overrides this with its own rule name.
        /// </summary>
        public override string  NameRule
        {
            get
            {
                return "DatePicker";
            }
        }

        [Category("Behavior")]
        [Editor(typeof(MCV.Model.Converter.AfterRefreshSelector), typeof(UITypeEditor))]
        [XmlAttribute]
        public string LinkedControl
        {
            get { return mAfterRefresh; }
            set { mAfterRefresh = value; }
        }
        /// <summary>
        /// Only props is passed to the base call, so ControlHost is not forwarded and the base sees
        /// its default.
        /// </summary>
        public override void BindPropertyCollection(KeyValueCollection props, IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props);
            InitCell = props.getValue("InitCell", "");
            LinkedCell = props.getValue("LinkedCell", "");
            LinkedControl = props.getValue("AfterRefresh", "");
            // Replaces the MiddleCenter alignment set by the parameterless constructor whenever a
            // model is bound from stored properties.
            ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;

            // A fully transparent background is replaced with white so the input area stays
            // visible.
            if (BackColor.Alpha == 0)
            {
                BackColor = new ColorEx(Colors.White);
            }

            // Stored layouts of version 1 get their width from the old layout plus 25 when
            // positive, e.g. an old width of 75 becomes 100; a width of 0 or less is left as
            // returned.
            if (BaseControlModel.getC1Version(props) == 1)
            {
                Width = BaseControlModel.getControlWidthFromC1OldVersion(props);
                if (Width > 0)
                {
                    Width = Width + 25;
                }
            }
        }

        [Category("Behavior")]
        [Editor(typeof(MCV.Model.Converter.MacroNameEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string Macro
        {
            get { return mMacro; }
            set { mMacro = value; }
        }

        /// <summary>
        /// Not serialized and hidden from the property grid; DatePickerBetweenModel.WriteToElement
        /// sets it to true when a LinkedCell is configured.
        /// </summary>
        private bool mMacroSkipFlag = false;
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool MacroSkipFlag
        {
            get { return mMacroSkipFlag; }
            set { mMacroSkipFlag = value; }
        }
        #endregion

        #region Check
        /// <summary>
        /// 通过字符串，获取时间
        /// </summary>
        /// <param name="date">日期字符串</param>
        /// <returns>格式日期</returns>
        public static DateTime ConvertStringToDateTime(string date)
        {
            // Strips '-', '/' and '.' separators, then parses with the invariant culture: a full
            // day format (yyyyMMdd, then MMddyyyy) or, for shorter input, a month format (yyyyMM,
            // then MMyyyy) whose day becomes 1.
            try
            {
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
                string[] formats = { "yyyyMMdd","MMddyyyy"};
                string[] formats_month = { "yyyyMM", "MMyyyy" };
                DateTime dt = DateTime.Now;
                // The length test uses the text before separators are removed, so "yyyy-MM" (7
                // characters) takes the month branch and "yyyy-MM-dd" (10) takes the day branch.
                if (date.Length >= 8)
                    DateTime.TryParseExact(date.Replace("-", "").Replace("/", "").Replace(".", ""), formats, culture, System.Globalization.DateTimeStyles.None, out dt);
                else
                    DateTime.TryParseExact(date.Replace("-", "").Replace("/", "").Replace(".", ""), formats_month, culture, System.Globalization.DateTimeStyles.None, out dt);
                // When TryParseExact fails it sets dt to DateTime.MinValue, so unparsable text
                // returns that value rather than the current time.
                return dt;
            }
            catch (Exception)
            {
                // Reached for null input, where the Replace calls throw.
                return DateTime.Now;
            }
        }
        /// <summary>
        /// 检验日期在日期范围内
        /// </summary>
        /// <param name="mindate">最小日期</param>
        /// <param name="maxdate">最大日期</param>
        /// <param name="date">日期变量</param>
        /// <returns>日期变量</returns>
        public static DateTime CheckMinAndMaxDate(string mindate, string maxdate, DateTime date)
        {
            // Clamps date into the range, e.g. a date before the parsed mindate returns mindate
            // itself; the minimum is checked first and an empty bound is skipped.
            try
            {
                if (!string.IsNullOrEmpty(mindate))
                {
                    DateTime dmin = DatePickerBaseModel.ConvertStringToDateTime(mindate);
                    if (date < dmin)
                        return dmin;
                }
                if (!string.IsNullOrEmpty(maxdate))
                {
                    DateTime dmax = DatePickerBaseModel.ConvertStringToDateTime(maxdate);
                    if (date > dmax)
                        return dmax;
                }
                return date;
            }
            catch (Exception)
            {
                return date;
            }
        }
        #endregion

        #region "Method"
        /// <summary>
        /// 改变时间格式
        /// </summary>
        /// <param name="text">时间格式</param>
        /// <returns>返回改变后的时间格式</returns>
        public static string ChangeWeekFormat(string text)
        {
            try
            {
                // Applies only to formats containing both "yyyy" and lowercase "ww"; anything
                // else, including null (which throws and is caught), yields "0000-00". For
                // example, "yyyy-ww" becomes "0000-00".
                if (text.Contains("yyyy") && text.Contains("ww"))
                {
                    if (string.IsNullOrEmpty(text))
                        return "0000-00";
                    char[] ar = text.ToCharArray();
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < ar.Length; i++)
                    {
                        // Uppercase 'W' is kept as a literal character in the mask, while all
                        // other letters are masked.
                        if (ar[i] == 'W')
                        {
                            ar[i] = 'W';
                        }
                        else if ((ar[i] > 'a' && ar[i] < 'z') || (ar[i] > 'A' && ar[i] < 'Z'))
                        {
                            ar[i] = '0';
                        }
                    }
                    return new string(ar);
                }
                else
                    return "0000-00";
            }
            catch
            {
                return "0000-00";
            }
        }
        #endregion
    }
}
