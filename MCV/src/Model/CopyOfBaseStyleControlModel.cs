/*
 * Holds a control's style (border, font, background colour and content alignment) and reports
 * changes to derived classes through four abstract hooks. The setters subscribe to change events
 * on the BorderStyle, FontStyleEx and ColorEx objects they receive. Edits made inside those
 * objects therefore reach the hooks as well as direct assignments do. Alignment is stored as one
 * System.Drawing ContentAlignment and is translated to and from WPF horizontal, vertical and text
 * alignments. BindPropertyCollection parses a "CellStyle" string into border and font settings,
 * WriteToElement replays the style setters after the base write, and Release drops the border and
 * font objects.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Xml;

using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.TextFormatting;
using MCV.Model.Converter;
using MCV.Collection;
using MCV.MATRIX;
using MCV.Common;
using MCV.Model;

namespace MCV.Model
{
    /// <summary>
    /// Older copy of BaseStyleControlModel. Its BackgroundColor setter does not accept strings, and
    /// WriteToElement does not build a System.Drawing.Font.
    /// </summary>
    [XmlType]
    public abstract class CopyOfBaseStyleControlModel : BaseControlModel
    {
        #region Fields
        /// <summary>
        /// Backing field for BorderStyle; it is null only between a null assignment and the next
        /// read of the property.
        /// </summary>
        private BorderStyle mBorderStyle;
        private FontStyleEx mFontStyle;
        /// <summary>
        /// Backing field for BackColor and BackgroundColor. BindPropertyCollection may write it
        /// directly, and then no handler is attached to the new object.
        /// </summary>
        private ColorEx mBackColor;
        /// <summary>
        /// Single stored alignment from which HorizontalAlignment, VerticalAlignment and
        /// TextAlignment are all derived.
        /// </summary>
        private System.Drawing.ContentAlignment mContentAlignment;
        #endregion

        #region .ctor
        /// <summary>
        /// The defaults go through the property setters to attach handlers and run the hooks. The
        /// alignment is written straight to the field without its hook.
        /// </summary>
        public CopyOfBaseStyleControlModel()
        {
            // These setters call the abstract hooks while a derived class's constructor body has
            // not yet run, so the hooks must not depend on state that body sets up.
            this.BorderStyle= new BorderStyle();
            this.FontStyle = new FontStyleEx();
            // The font colour is set after the FontStyle setter has attached its handler, so a
            // change notification from the colour can reach OnFontStyleUpdated.
            this.FontStyle.Color = new ColorEx(System.Windows.Media.Colors.Black);
            this.mContentAlignment = ContentAlignment.MiddleLeft;
            this.BackColor = new ColorEx(System.Windows.Media.Colors.White);
        }

        /// <summary>
        /// This constructor sets no defaults, so FontStyle and BackColor start null.
        /// </summary>
        public CopyOfBaseStyleControlModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Serialized as an XML element; because of the getter, readers never see null here.
        /// </summary>
        [Category("Design")]
        [XmlElement()]
        public BorderStyle BorderStyle
        {
            get
            {
                // The getter creates a BorderStyle on first read, which covers the null left by
                // Release.
                if (mBorderStyle == null) mBorderStyle = new BorderStyle();
                return mBorderStyle;
            }
            set
            {
                mBorderStyle = value;
                if (mBorderStyle != null)
                {
                    // This handler is added again on every non-null assignment, including the
                    // self-assignments in WriteToElement.
                    mBorderStyle.PropertyChanged += new PropertyChangedEventHandler(mBorderStyle_PropertyChanged);
                    OnBorderUpdated();
                }
            }
        }

        /// <summary>
        /// Forwards every property change of the current border to OnBorderUpdated, whatever the
        /// property name.
        /// </summary>
        void mBorderStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnBorderUpdated();
        }

        /// <summary>
        /// Serialized as an XML element; unlike BorderStyle, it has no lazy creation.
        /// </summary>
        [Category("Design")]
        [XmlElement()]
        public FontStyleEx FontStyle
        {
            get
            {
                // The getter may return null after Release or with the (WorkSheet, IBaseControl)
                // constructor.
                return mFontStyle;
            }
            set
            {
                mFontStyle = value;
                if (mFontStyle != null)
                {
                    mFontStyle.PropertyChanged += new PropertyChangedEventHandler(mFontStyle_PropertyChanged);
                    OnFontStyleUpdated();
                }
            }
        }

        void mFontStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnFontStyleUpdated();
        }

        /// <summary>
        /// The XML-serialized form of the background colour; BackgroundColor is the designer-facing
        /// wrapper over the same field and is excluded from XML.
        /// </summary>
        [Browsable(false)]
        [XmlElement()]
        public ColorEx BackColor
        {
            get
            {
                return this.mBackColor;
            }
            set
            {
                // The handler is detached from the old colour first, so only the current ColorEx
                // raises OnBackgroundColorUpdated.
                if (this.mBackColor != null)
                {
                    this.mBackColor.OnValueChanged -= new System.EventHandler<System.EventArgs>(mBackColor_OnValueChanged);
                }
                this.mBackColor = value;
                if (this.mBackColor != null)
                {
                    this.mBackColor.OnValueChanged += new System.EventHandler<System.EventArgs>(mBackColor_OnValueChanged);
                    OnBackgroundColorUpdated();
                }
                else
                {
                    this.mBackColor = null;
                }
            }
        }

        /// <summary>
        /// Typed as object so the designer editor can pass values in; the getter returns the same
        /// ColorEx instance that BackColor holds.
        /// </summary>
        [DefaultValue(typeof(System.Windows.Media.Color), "White")]
        [Category("Design")]
        [Description("")]
        [Editor(typeof(ColorTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore]
        public object BackgroundColor
        {
            get
            {
                return mBackColor;
            }
            // Only a ColorEx is kept. Null, strings and any other type become a default ColorEx.
            set
            {
                // The catch also covers exceptions raised by OnBackgroundColorUpdated inside the
                // BackColor setter. In that case a fresh ColorEx is assigned and the hook runs
                // again, this time outside any try block.
                try
                {
                    if (value == null)
                    {
                        this.BackColor = new ColorEx();
                    }
                    else if (value is ColorEx)
                    {
                        this.BackColor = value as ColorEx;
                    }
                    else
                    {
                        this.BackColor = new ColorEx();
                    }
                }
                catch
                {
                    this.BackColor = new ColorEx();
                }
            }
        }

        /// <summary>
        /// Raised by the current ColorEx when its value changes. The BackColor setter keeps at most
        /// one subscription on that object.
        /// </summary>
        void mBackColor_OnValueChanged(object sender, System.EventArgs e)
        {
            OnBackgroundColorUpdated();
        }
        /// <summary>
        /// Serialized as an XML attribute. The setter calls OnContentAlignmentUpdated on every
        /// assignment, even if the value is unchanged.
        /// </summary>
        [Category("Design")]
        [Editor(typeof(System.Drawing.Design.ContentAlignmentEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute()]
        public System.Drawing.ContentAlignment ContentAlignment
        {
            get
            {
                return mContentAlignment;
            }
            set
            {
                mContentAlignment = value;
                OnContentAlignmentUpdated();
            }
        }

        /// <summary>
        /// Stretch on either axis leaves the alignment unchanged. The field is written directly,
        /// with no hook call.
        /// </summary>
        public void UpdateContentAlignment(System.Windows.HorizontalAlignment h, System.Windows.VerticalAlignment v)
        {
            // The horizontal value picks the column and the vertical value picks the row: for
            // example (Center, Top) gives TopCenter and (Right, Bottom) gives BottomRight.
            switch (h)
            {
                case System.Windows.HorizontalAlignment.Center:
                    {
                        switch (v)
                        {
                            case System.Windows.VerticalAlignment.Top:
                                mContentAlignment = System.Drawing.ContentAlignment.TopCenter;
                                break;
                            case System.Windows.VerticalAlignment.Center:
                                mContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                                break;
                            case System.Windows.VerticalAlignment.Bottom:
                                mContentAlignment = System.Drawing.ContentAlignment.BottomCenter;
                                break;
                        }
                    }
                    break;
                case System.Windows.HorizontalAlignment.Right:
                    {
                        switch (v)
                        {
                            case System.Windows.VerticalAlignment.Top:
                                mContentAlignment = System.Drawing.ContentAlignment.TopRight;
                                break;
                            case System.Windows.VerticalAlignment.Center:
                                mContentAlignment = System.Drawing.ContentAlignment.MiddleRight;
                                break;
                            case System.Windows.VerticalAlignment.Bottom:
                                mContentAlignment = System.Drawing.ContentAlignment.BottomRight;
                                break;
                        }
                    }
                    break;
                case System.Windows.HorizontalAlignment.Left:
                    {
                        switch (v)
                        {
                            case System.Windows.VerticalAlignment.Top:
                                mContentAlignment = System.Drawing.ContentAlignment.TopLeft;
                                break;
                            case System.Windows.VerticalAlignment.Center:
                                mContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                                break;
                            case System.Windows.VerticalAlignment.Bottom:
                                mContentAlignment = System.Drawing.ContentAlignment.BottomLeft;
                                break;
                        }
                    }
                    break;
            }
        }

        [Browsable(false)]
        public System.Windows.HorizontalAlignment HorizontalAlignment
        {
            // Example: TopLeft and BottomLeft both return Left, and TopRight returns Right.
            get
            {
                // Values that are not Center or Right variants map to Left.
                switch (mContentAlignment)
                {
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.TopCenter: return System.Windows.HorizontalAlignment.Center;
                    case ContentAlignment.BottomRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.TopRight: return System.Windows.HorizontalAlignment.Right;
                }
                return System.Windows.HorizontalAlignment.Left;
            }
        }

        [Browsable(false)]
        public System.Windows.TextAlignment TextAlignment
        {
            // Mirrors HorizontalAlignment column by column, so this getter never returns Justify.
            get
            {
                switch (mContentAlignment)
                {
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.TopCenter: return System.Windows.TextAlignment.Center;
                    case ContentAlignment.BottomRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.TopRight: return System.Windows.TextAlignment.Right;
                }
                return System.Windows.TextAlignment.Left;
            }
        }

        /// <summary>
        /// Stretch maps to Justify.
        /// </summary>
        public System.Windows.TextAlignment getTextAlignment(System.Windows.HorizontalAlignment align)
        {
            // A pure mapping that ignores the stored alignment. Left, Center and Right map to the
            // text value of the same name.
            switch (align)
            {
                case System.Windows.HorizontalAlignment.Center: return System.Windows.TextAlignment.Center;
                case System.Windows.HorizontalAlignment.Right: return System.Windows.TextAlignment.Right;
                case System.Windows.HorizontalAlignment.Left: return System.Windows.TextAlignment.Left;
            }
            return System.Windows.TextAlignment.Justify;
        }

        /// <summary>
        /// Justify maps to Stretch.
        /// </summary>
        public System.Windows.HorizontalAlignment getHorizontalAlignment(System.Windows.TextAlignment align)
        {
            // Inverse of getTextAlignment: Left, Center and Right round-trip unchanged, and
            // Justify and Stretch map to each other.
            switch (align)
            {
                case System.Windows.TextAlignment.Center: return System.Windows.HorizontalAlignment.Center;
                case System.Windows.TextAlignment.Right: return System.Windows.HorizontalAlignment.Right;
                case System.Windows.TextAlignment.Left: return System.Windows.HorizontalAlignment.Left;
            }
            return System.Windows.HorizontalAlignment.Stretch;
        }

        [Browsable(false)]
        public System.Windows.VerticalAlignment VerticalAlignment
        {
            // Example: TopRight returns Top, MiddleLeft returns Center and BottomCenter returns
            // Bottom; Stretch is never returned.
            get
            {
                // Middle values map to Center.
                switch (mContentAlignment)
                {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopRight:
                        return System.Windows.VerticalAlignment.Top;
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomRight: return System.Windows.VerticalAlignment.Bottom;
                }
                return System.Windows.VerticalAlignment.Center;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Called from the BorderStyle setter and from any PropertyChanged raised by the current
        /// border; it can run from the base constructor and repeatedly from WriteToElement.
        /// </summary>
        protected abstract void OnBorderUpdated();

        /// <summary>
        /// Called from the FontStyle setter on non-null values and from the font's PropertyChanged
        /// events.
        /// </summary>
        protected abstract void OnFontStyleUpdated();

        /// <summary>
        /// Called from the BackColor setter on non-null values and from the ColorEx OnValueChanged
        /// event, but not when BindPropertyCollection writes the field directly.
        /// </summary>
        protected abstract void OnBackgroundColorUpdated();

        /// <summary>
        /// Called only from the ContentAlignment setter. The constructor and UpdateContentAlignment
        /// write the field without calling it.
        /// </summary>
        protected abstract void OnContentAlignmentUpdated();

        /// <summary>
        /// Adds nothing to the base read; the style properties are restored by XML serialization of
        /// the fields' public properties.
        /// </summary>
        public override void ReadFromElement()
        {
            base.ReadFromElement();
        }

        /// <summary>
        /// The hooks are run again by self-assignment after the base write. Each run also adds one
        /// more change handler to the border and the font.
        /// </summary>
        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            // The base write runs first, so the hooks below see whatever state it has produced.
            base.WriteToElement(wb, ws, control);
            this.BorderStyle = this.BorderStyle;
            this.FontStyle = this.FontStyle;
            // For BackColor the self-assignment detaches and reattaches the same handler, so that
            // object keeps a single subscription.
            this.BackColor = this.BackColor;
            // The self-assignment ensures OnContentAlignmentUpdated sees alignments set by
            // UpdateContentAlignment or by the constructor, which skipped the hook.
            this.ContentAlignment = this.ContentAlignment;
        }

        public override void Release()
        {
            // The base release runs before the style objects are cleared.
            base.Release();
            // Clearing both lets BorderStyle be recreated on read, while FontStyle remains null.
            this.BorderStyle = null;
            this.FontStyle = null;
        }

        /// <summary>
        /// The CellStyle text is split at the first "BorderStyle": font key=value pairs come before
        /// it and '|'-separated border segments come from it onward.
        /// </summary>
        public override void BindPropertyCollection(KeyValueCollection props, MCV.MATRIX.IControlHostView ControlHost = null)
        {
            // The ControlHost argument is not forwarded; the base always receives null here.
            base.BindPropertyCollection(props, null);
            // A missing CellStyle key yields the empty default, so neither the border branch nor
            // the font branch runs.
            var cellst = props.getValue("CellStyle", "");
            var csstr = cellst;
            var bdstr = "";
            if (!string.IsNullOrEmpty(cellst))
            {
                // IndexOf is case-sensitive. For "FontBold=true;BorderStyle..." the font part is
                // "FontBold=true;" and the border part begins at "BorderStyle"; without a match
                // the whole string is treated as font settings.
                var i = cellst.IndexOf("BorderStyle");
                if (i >= 0)
                {
                    bdstr = cellst.Substring(i);
                    csstr = cellst.Substring(0, i);
                }
                if (!string.IsNullOrEmpty(bdstr))
                {
                    // Segment position sets the side: 0 is left, 1 is top, 2 is right and 3 is
                    // bottom. The first segment also carries the "BorderStyle" prefix.
                    var vs = bdstr.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    // A side whose segment is missing or malformed keeps width 0.
                    double left = 0, top = 0, right = 0, bottom = 0;
                    // Starts without a value; it stays empty unless at least one segment has
                    // exactly three parts and a colour that Utility.getColorValue accepts.
                    System.Windows.Media.Color? linecolor = new System.Windows.Media.Color?();
                    // Positions count only non-empty segments, so with "a||b" the segment "b"
                    // becomes index 1 (top). Segments past index 3 set no width but can still set
                    // the colour.
                    for (int j = 0; j < vs.Length; j++)
                    {
                        var str = vs[j];
                        if (str == null) 
                            continue;
                        // Empty parts are removed before the count is checked, so ";;" runs shrink
                        // the part count and the segment is skipped.
                        var tmp = str.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        // A segment has the form style;colour;width, for example
                        // "dashed;#00FF00;1.5", which gives width 1.5. A style containing "none"
                        // gives 0.
                        if (tmp.Length != 3) 
                            continue;
                        switch (j)
                        {
                            case 0:
                                left = MCV.Common.Utility.getDoubleValue(tmp[2], 0);
                                // A case-sensitive substring test: "none" and "nonesolid" both
                                // zero the width, but "None" does not.
                                if (tmp[0].IndexOf("none") >= 0)
                                {
                                    left = 0;
                                }
                                break;
                            case 1: 
                                top = MCV.Common.Utility.getDoubleValue(tmp[2], 0);
                                if (tmp[0].IndexOf("none") >= 0)
                                {
                                    top = 0;
                                }
                                break;
                            case 2: 
                                right = MCV.Common.Utility.getDoubleValue(tmp[2], 0);
                                if (tmp[0].IndexOf("none") >= 0)
                                {
                                    right = 0;
                                }
                                break;
                            case 3: 
                                bottom = MCV.Common.Utility.getDoubleValue(tmp[2], 0);
                                if (tmp[0].IndexOf("none") >= 0)
                                {
                                    bottom = 0;
                                }
                                break;
                        }
                        // The colour of the last valid segment is used.
                        linecolor = MCV.Common.Utility.getColorValue(tmp[1]);
                    }
                    // Without a parsed colour, the widths are not applied.
                    if (linecolor.HasValue)
                    {
                        // Reading BorderStyle recreates the object if Release had cleared it. The
                        // colour is set before the thickness.
                        this.BorderStyle.Color = new ColorEx(linecolor.Value);
                        // Thickness takes the sides in the order left, top, right, bottom,
                        // matching segment indexes 0 to 3.
                        this.BorderStyle.Border = (new Thickness(left, top, right, bottom)); 
                    }
                }
            }
            // The font branch runs whether or not a border part was found. csstr excludes
            // everything from "BorderStyle" onward.
            if (!string.IsNullOrEmpty(csstr))
            {
                // The font part is parsed with ';' and '=' as the separator arguments, for example
                // "FontSize=12;FontName=Arial".
                var kv = new KeyValueCollection(csstr, ';', '=');
                // Needed after Release or with the (WorkSheet, IBaseControl) constructor, which
                // both leave FontStyle null.
                if (this.FontStyle == null) this.FontStyle = new FontStyleEx();
                // The "#000000" fallback means a font colour is set even when FontColor is absent.
                var fcolor = MCV.Common.Utility.getColorValue(kv.getValue("FontColor", "#000000"));
                if (fcolor.HasValue)
                {
                    this.FontStyle.Color = new ColorEx(fcolor.Value);
                }
                // This only turns Bold on, and comparing in lower case accepts "True" as well as
                // "true".
                if ("true".Equals(kv.getValue("FontBold", "false").ToLower()))
                {
                    this.FontStyle.Bold = true;
                }
                // The current size is kept when FontSize is missing or not numeric.
                this.FontStyle.FontSize = MCV.Common.Utility.getDoubleValue(kv.getValue("FontSize"), this.FontStyle.FontSize);
                if ("true".Equals(kv.getValue("FontItalic", "false").ToLower()))
                {
                    this.FontStyle.Italic=true;
                }
                // The current font name is kept when FontName is absent.
                this.FontStyle.FontName = kv.getValue("FontName", this.FontStyle.FontName);
                // A BackColor key inside CellStyle is applied only when its text parses as a
                // colour; otherwise the current background stays.
                var bgcolorkey = kv.getValue("BackColor", "");
                if (!string.IsNullOrEmpty(bgcolorkey))
                {
                    var bcolor = MCV.Common.Utility.getColorValue(bgcolorkey);
                    if (bcolor.HasValue)
                    {
                        // Assigning the field directly raises no OnBackgroundColorUpdated and
                        // attaches no change handler.
                        this.mBackColor = new ColorEx(bcolor.Value);
                    }
                }
            }
        }

        #endregion
    }
}
