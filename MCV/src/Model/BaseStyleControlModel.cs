/*
 * Holds the shared style state of a control model (border, font, background color and content
 * alignment) and passes every change on to four abstract hooks that subclasses implement. The
 * setters subscribe to the change events of the border, font and color objects, so edits made
 * inside those objects reach the hooks as well. Alignment is kept as one
 * System.Drawing.ContentAlignment value and converted to and from the WPF horizontal, vertical and
 * text alignments. BindPropertyCollection fills the style from a "CellStyle" string.
 * WriteToElement runs each setter again and builds a GDI+ font from the font settings.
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
    [XmlType]
    public abstract class BaseStyleControlModel : BaseControlModel
    {
        #region Fields
        private BorderStyle mBorderStyle;
        private FontStyleEx mFontStyle;
        private ColorEx mBackColor;
        private System.Drawing.ContentAlignment mContentAlignment;
        #endregion

        #region .ctor
        /// <summary>
        /// Sets the default style: a black font on a white background, aligned MiddleLeft. The
        /// border, font and color go through their setters, so the abstract hooks run here, inside
        /// the base constructor, before any subclass constructor body has run; overrides must cope
        /// with fields that are still unset. The alignment is written to the field directly, so
        /// OnContentAlignmentUpdated is not called.
        /// </summary>
        public BaseStyleControlModel()
        {
            this.BorderStyle = new BorderStyle();
            this.FontStyle = new FontStyleEx();
            this.FontStyle.Color = new ColorEx(System.Windows.Media.Colors.Black);
            this.mContentAlignment = ContentAlignment.MiddleLeft;
            this.BackColor = new ColorEx(System.Windows.Media.Colors.White);
        }

        /// <summary>
        /// Sets none of the four style fields, so FontStyle and BackColor read as null until they
        /// are assigned; only BorderStyle builds a default when read.
        /// </summary>
        public BaseStyleControlModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {

        }
        #endregion

        #region Properties

        [Category("Design")]
        [XmlElement()]
        public BorderStyle BorderStyle
        {
            get
            {
                // The getter never returns null. A border created here skips the setter, so
                // nothing subscribes to its PropertyChanged and no hook runs for it.
                if (mBorderStyle == null) mBorderStyle = new BorderStyle();
                return mBorderStyle;
            }
            set
            {
                mBorderStyle = value;
                // Assigning null stores null and does nothing else; Release depends on this to
                // clear the border without calling the hook.
                if (mBorderStyle != null)
                {
                   mBorderStyle.PropertyChanged += new PropertyChangedEventHandler(mBorderStyle_PropertyChanged);
                    OnBorderUpdated();
                }
            }
        }

        /// <summary>
        /// Forwards any property change inside the current BorderStyle to the border hook.
        /// </summary>
        void mBorderStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnBorderUpdated();
        }

        [Category("Design")]
        [XmlElement()]
        public FontStyleEx FontStyle
        {
            get
            {
                return mFontStyle;
            }
            set
            {
                mFontStyle = value;
                if (mFontStyle != null)
                {
                    // Subscribing here lets font edits made later, such as changing the size, also
                    // reach OnFontStyleUpdated.
                    mFontStyle.PropertyChanged += new PropertyChangedEventHandler(mFontStyle_PropertyChanged);
                    OnFontStyleUpdated();
                }
            }
        }

        void mFontStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnFontStyleUpdated();
        }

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
                // Removes the handler from the old color before replacing it, so a ColorEx that
                // has been swapped out no longer triggers the background hook.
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
        /// An editor-facing wrapper typed as object around BackColor. The getter returns the stored
        /// ColorEx. The setter accepts a ColorEx, or a string that is passed to the ColorEx
        /// constructor. Null, any other type, or an exception during conversion stores a new
        /// ColorEx() instead, so this path never leaves the background null.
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
            set
            {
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
                    else if (value is string)
                    {
                        BackColor = new ColorEx(value.ToString());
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

        void mBackColor_OnValueChanged(object sender, System.EventArgs e)
        {
            OnBackgroundColorUpdated();
        }
        /// <summary>
        /// Every assignment calls OnContentAlignmentUpdated, even when the value has not changed.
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
        /// Combines a WPF horizontal and vertical alignment into a single ContentAlignment. For
        /// example, (Right, Bottom) gives BottomRight and (Center, Center) gives MiddleCenter. If
        /// either value is Stretch, no case matches and the field keeps its old value. The field is
        /// written directly, so OnContentAlignmentUpdated is not called; callers must refresh the
        /// view themselves.
        /// </summary>
        public void UpdateContentAlignment(System.Windows.HorizontalAlignment h, System.Windows.VerticalAlignment v)
        {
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

        /// <summary>
        /// Takes the column part of the stored alignment. The three Center and three Right values
        /// are listed; every other value, including TopLeft, MiddleLeft and BottomLeft, falls
        /// through to Left.
        /// </summary>
        [Browsable(false)]
        public System.Windows.HorizontalAlignment HorizontalAlignment
        {
            get
            {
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

        /// <summary>
        /// Uses the same column mapping as HorizontalAlignment, but returns a TextAlignment for
        /// text layout, with Left as the fallback.
        /// </summary>
        [Browsable(false)]
        public System.Windows.TextAlignment TextAlignment
        {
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
        /// Stretch matches no case and gives Justify. getHorizontalAlignment maps Justify back to
        /// Stretch, so the two methods undo each other for all four values.
        /// </summary>
        public System.Windows.TextAlignment getTextAlignment(System.Windows.HorizontalAlignment align)
        {
            switch (align)
            {
                case System.Windows.HorizontalAlignment.Center: return System.Windows.TextAlignment.Center;
                case System.Windows.HorizontalAlignment.Right: return System.Windows.TextAlignment.Right;
                case System.Windows.HorizontalAlignment.Left: return System.Windows.TextAlignment.Left;
            }
            return System.Windows.TextAlignment.Justify;
        }

        public System.Windows.HorizontalAlignment getHorizontalAlignment(System.Windows.TextAlignment align)
        {
            switch (align)
            {
                case System.Windows.TextAlignment.Center: return System.Windows.HorizontalAlignment.Center;
                case System.Windows.TextAlignment.Right: return System.Windows.HorizontalAlignment.Right;
                case System.Windows.TextAlignment.Left: return System.Windows.HorizontalAlignment.Left;
            }
            return System.Windows.HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// Takes the row part of the stored alignment. The Top and Bottom values are listed; the
        /// three Middle values fall through to Center.
        /// </summary>
        [Browsable(false)]
        public System.Windows.VerticalAlignment VerticalAlignment
        {
            get
            {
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
        /// Each of the four hooks is called by its property setter and by the change event of the
        /// matching child object. They can also run during the parameterless base constructor.
        /// </summary>
        protected abstract void OnBorderUpdated();

        protected abstract void OnFontStyleUpdated();

        protected abstract void OnBackgroundColorUpdated();

        protected abstract void OnContentAlignmentUpdated();

        public override void ReadFromElement()
        {
            base.ReadFromElement();
        }

        /// <summary>
        /// Runs after the base writes the element. It marks the font as not a system font, then
        /// assigns each style property to itself so that each setter calls its update hook again.
        /// FontStyle must be non-null here, because its members are read directly.
        /// </summary>
        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            base.WriteToElement(wb, ws, control);
            this.FontStyle.IsSystemFont = false;
            this.BorderStyle = this.BorderStyle;
            this.FontStyle = this.FontStyle;
            this.BackColor = this.BackColor;
            this.ContentAlignment = this.ContentAlignment;
            // Builds a System.Drawing.Font from the WPF family name and size, the size cast to
            // float. Bold is the only style carried over; any other style becomes the regular
            // font.
            var fn = this.FontStyle.FontFamily.Source;
            var fs = (float)this.FontStyle.FontSize;
            var fb = this.FontStyle.Bold;
            Font f = null;
            if (fb)
                f = new System.Drawing.Font(fn, fs, System.Drawing.FontStyle.Bold);
            else
                f = new System.Drawing.Font(fn, fs);
            this.FontStyle.Font = f;
        }

        /// <summary>
        /// Null assignments skip the hooks. Reading BorderStyle after this returns a new,
        /// unsubscribed default, while FontStyle reads as null.
        /// </summary>
        public override void Release()
        {
            base.Release();
            this.BorderStyle = null;
            this.FontStyle = null;
        }

        /// <summary>
        /// The base is always called with a null host, whatever ControlHost is passed. Everything
        /// in the "CellStyle" value from the first "BorderStyle" onward is border data. The text
        /// before it is a list of key=value pairs separated by ';'. If "BorderStyle" is absent, the
        /// whole string is treated as key=value pairs.
        /// </summary>
        public override void BindPropertyCollection(KeyValueCollection props, MCV.MATRIX.IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props, null);
            var cellst = props.getValue("CellStyle", "");
            var csstr = cellst;
            var bdstr = "";
            if (!string.IsNullOrEmpty(cellst))
            {
                var i = cellst.IndexOf("BorderStyle");
                if (i >= 0)
                {
                    bdstr = cellst.Substring(i);
                    csstr = cellst.Substring(0, i);
                }
                if (!string.IsNullOrEmpty(bdstr))
                {
                    // Splits the border part into '|' segments, where index 0 to 3 gives the left,
                    // top, right and bottom width. Empty segments are dropped, so "a||b" shifts b
                    // into the top slot. A segment must have exactly three ';' parts: a style
                    // text, a color and a width. Any other count skips the segment but still uses
                    // up its index.
                    var vs = bdstr.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    double left = 0, top = 0, right = 0, bottom = 0;
                    System.Windows.Media.Color? linecolor = new System.Windows.Media.Color?();
                    for (int j = 0; j < vs.Length; j++)
                    {
                    string[] tmp;
                        var str = vs[j];
                        if (str == null) 
                            continue;

                        tmp = str.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        if (tmp.Length != 3) 
                            continue;
                        switch (j)
                        {
                            case 0:
                                // The width falls back to 0 if it does not parse. If the style
                                // text contains "none", the width is forced to 0; for example
                                // "none;Red;2" gives a width of 0, not 2.
                                left = MCV.Common.Utility.getDoubleValue(tmp[2], 0);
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
                        // Runs for every well-formed segment, including those after index 3, so
                        // the color of the last such segment wins.
                        linecolor = MCV.Common.Utility.getColorValue(tmp[1]);
                    }
                    // Color and thickness are applied together, and only when a color was found.
                    // Otherwise the parsed widths are thrown away and the border stays as it was.
                    if (linecolor.HasValue)
                    {
                        this.BorderStyle.Color = new ColorEx(linecolor.Value);
                        this.BorderStyle.Border = (new Thickness(left, top, right, bottom)); 
                    }
                }
            }
            if (!string.IsNullOrEmpty(csstr))
            {
                var kv = new KeyValueCollection(csstr, ';', '=');
                // The font color defaults to "#000000" when the key is missing. It is applied only
                // if getColorValue returns a value.
                var fcolor = MCV.Common.Utility.getColorValue(kv.getValue("FontColor", "#000000"));
                if (fcolor.HasValue)
                {
                    this.FontStyle.Color = new ColorEx(fcolor.Value);
                }
                // The comparison is done after ToLower, so any capitalisation of "true" sets Bold.
                // Bold and Italic are only ever set to true, never cleared, by this method.
                if ("true".Equals(kv.getValue("FontBold", "false").ToLower()))
                {
                    this.FontStyle.Bold = true;
                }
                if ("True".Equals(kv.getValue("FontBold", "false").ToLower()))
                {
                    this.FontStyle.Bold = true;
                }
                // Falls back to the current size when FontSize is missing or does not parse.
                // FontName likewise keeps the current name.
                this.FontStyle.FontSize = MCV.Common.Utility.getDoubleValue(kv.getValue("FontSize"), this.FontStyle.FontSize);
                if ("true".Equals(kv.getValue("FontItalic", "false").ToLower()))
                {
                    this.FontStyle.Italic=true;
                }
                if ("True".Equals(kv.getValue("FontItalic", "false").ToLower()))
                {
                    this.FontStyle.Italic=true;
                }
                this.FontStyle.FontName = kv.getValue("FontName", this.FontStyle.FontName);
                var bgcolorkey = kv.getValue("BackColor", "");
                if (!string.IsNullOrEmpty(bgcolorkey))
                {
                    var bcolor = MCV.Common.Utility.getColorValue(bgcolorkey);
                    if (bcolor.HasValue)
                    {
                        // Writes the field directly, not through BackColor.
                        // OnBackgroundColorUpdated is not called, and the change-event
                        // subscription stays on the previous ColorEx object.
                        this.mBackColor = new ColorEx(bcolor.Value);
                    }
                }
            }
        }

        #endregion
    }
}
