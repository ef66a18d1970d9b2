/*
 * Holds the font and color settings of a styled element in a form both the XML serializer and a
 * property grid can use, and exposes them to WPF as FontFamily, FontStyle and FontWeight. A
 * System.Drawing.Font assigned through Font is wrapped in FontEx and then unpacked by _Font into
 * plain serializable fields, and that path is where the Font change notification is raised. New
 * instances start from the system message font unless the shared LocalizationDefaultFont was set
 * beforehand. A wrapped ColorEx forwards its own changes as Color notifications.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using MCV.Model.Converter;

namespace MCV.Model
{
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    [XmlType()]
    public class FontStyleEx : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every instance and read only in the constructor, so it affects only styles
        /// created after it is set; each of them receives this same Font object.
        /// </summary>
        public static Font LocalizationDefaultFont = null;


        private double mFontSize;
        private string mFontName;

        private ColorEx mColor;

        private FontEx mFont;

        /// <summary>
        /// Defaults come from the system message font; a localized default replaces them because
        /// assigning Font copies its name, size and flags through _Font.
        /// </summary>
        public FontStyleEx()
        {
            Color = new ColorEx(System.Drawing.Color.DarkGray);
            mFontSize = System.Windows.SystemFonts.MessageFontSize;
            FontName = System.Windows.SystemFonts.MessageFontFamily.Source;

            // IsSystemFont still holds its default false here, so the _Font copy triggered below
            // leaves it untouched.
            if (LocalizationDefaultFont != null)
            {
                Font = LocalizationDefaultFont;
                FontName = LocalizationDefaultFont.FontFamily.Name;
            }
            else
            {
                // This also runs through the _Font copy, so FontName and FontSize are reset from
                // the font just built.
                Font = new System.Drawing.Font(System.Windows.SystemFonts.MessageFontFamily.Source, (float)mFontSize);
            }
            // This is set last, from the final family name, so a style only starts as a system
            // font when no other font was applied.
            IsSystemFont = System.Windows.SystemFonts.MessageFontFamily.Source == FontName;

        }

        /// <summary>
        /// The setter raises no notification; a size change is announced only when it arrives
        /// through _Font.
        /// </summary>
        [Browsable(false)]
        [XmlAttribute()]
        public double FontSize {
            get { return mFontSize; }
            set { mFontSize = value; } 
        }

        /// <summary>
        /// Derived from Italic and not serialized itself, so only Italic round-trips.
        /// </summary>
        [Browsable(false)]
        public System.Windows.FontStyle FontStyle
        {
            get
            {
                return Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            }
        }

        [Browsable(false)]
        [XmlAttribute()]
        public bool Italic {
            get; set;
        }   

        /// <summary>
        /// Derived from Bold in the same way FontStyle is derived from Italic.
        /// </summary>
        [Browsable(false)]
        public FontWeight FontWeight
        {
            get {
                return Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal; 
            }
        }

        [Browsable(false)]
        [XmlAttribute()]
        public bool Bold {  get; set; }   
        
        /// <summary>
        /// When IsSystemFont is true the current system family wins over FontName; otherwise
        /// FontName is used as stored. A new FontFamily is built on each read.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore()]
        public System.Windows.Media.FontFamily FontFamily
        {
            get
            {
                if (IsSystemFont)
                    return new System.Windows.Media.FontFamily(System.Windows.SystemFonts.MessageFontFamily.Source);
                else
                    return new System.Windows.Media.FontFamily(mFontName);
            }
        }

        /// <summary>
        /// Serialized so a loaded style keeps following the system font; the _Font setter can only
        /// turn it off, never on.
        /// </summary>
        [Browsable(false)]
        [XmlAttribute()]
        public bool IsSystemFont {
            get;set;
        }

        [Browsable(false)]
        [XmlAttribute()]
        public string FontName
        {
            get { return mFontName; }
            set { mFontName = value; }
        }

        [Browsable(false)]
        [XmlAttribute()]
        public bool UnderLine { get; set; } 
        
        [Browsable(false)]
        [XmlAttribute()]
        public bool StrikeLine { get; set; }

        /// <summary>
        /// Moves the change subscription from the old ColorEx to the new one so edits inside the
        /// color raise Color; assigning null drops the subscription and raises nothing.
        /// </summary>
        [Browsable(false)]
        [XmlElement()]
        public ColorEx Color {
            get { return mColor; }
            set {
                if (mColor != null)
                {
                    mColor.OnValueChanged -= new EventHandler<EventArgs>(FontColor_OnValueChanged);    
                }
                mColor = value;
                if(mColor != null)
                {
                    mColor.OnValueChanged += new EventHandler<EventArgs>(FontColor_OnValueChanged);
                    NotifyPropertyChanged("Color");
                }
            }
        }

        void FontColor_OnValueChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("Color");
        }

        /// <summary>
        /// Property-grid entry point for Color: null, a value of any other type, or a failing
        /// assignment all fall back to a fresh ColorEx, so this path never leaves Color null.
        /// </summary>
        [Category("Design")]
        [DefaultValue(typeof(ColorEx), "Black")]
        [Description("")]
        [System.ComponentModel.Editor(typeof(ColorTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlElement()]
        public Object ForegroundColor
        {
            get { return Color; }
            set
            {
                try
                {
                    if (value == null)
                    {
                        Color = new ColorEx();
                    }
                    else if (value is ColorEx)
                    {
                        Color = value as ColorEx;
                    }
                    else 
                    {
                        Color = new ColorEx();
                    }

                }
                catch
                {
                    Color = new ColorEx();
                }
            }
        }

        /// <summary>
        /// With no wrapped font, the getter builds a new Font from FontName and FontSize only,
        /// without Bold, Italic or line flags. The setter casts to System.Drawing.Font; null clears
        /// the wrapper but keeps the copied fields and raises nothing.
        /// </summary>
        [System.ComponentModel.Editor(typeof(System.Drawing.Design.FontEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore()]
        public object Font  {
            get {
                if (mFont != null)
                {
                    return mFont.Font;
                }
                else
                {
                    return new System.Drawing.Font(mFontName, (float)mFontSize);
                }
            }
            set
            {
                if (value != null)
                {
                    mFont = new FontEx((System.Drawing.Font)value);
                    // Copies the font's attributes into the serializable fields and raises Font.
                    _Font = mFont.Font;
                }
                else
                {
                    mFont = null;
                }
                
            }
        }

        /// <summary>
        /// Reading builds a new Font from name and size only, so the returned object lacks Bold,
        /// Italic and line settings even though the fields keep them.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore()]
        public System.Drawing.Font _Font {
            get
            {
                return new System.Drawing.Font(mFontName, (float)mFontSize);
            }
            set
            {
                if (value != null)
                {
                    Bold = value.Bold;
                    Italic = value.Italic;
                    FontSize = value.Size;
                    FontName = value.Name;
                    StrikeLine = value.Strikeout;
                    UnderLine = value.Underline;

                    // Only clears the flag: a system-font style leaves that state once a different
                    // family name arrives, and a style already off stays off even if the system
                    // name is assigned.
                    if (IsSystemFont)
                        IsSystemFont = System.Windows.SystemFonts.MessageFontFamily.Source == FontName;

                    NotifyPropertyChanged("Font");
                }
            }
        }

        /// <summary>
        /// For example, FontName "A" with size 11 gives "A 11".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}", mFontName, mFontSize);
        }

        #region NotifyChange
        /// <summary>
        /// Raised only for Color and Font; the other setters stay silent.
        /// </summary>
        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

    /// <summary>
    /// Holder that lets a System.Drawing.Font be edited and shown as one object; ToString yields an
    /// empty string when no font is held, else the family and size.
    /// </summary>
    public class FontEx
    {
        public FontEx()
        {
        }

        public FontEx(Font font)
        {
            Font = font;
        }

        public Font Font { get; set; }

        public override string ToString()
        {
            if (Font == null)
                return "";
            return string.Format("{0} {1}", Font.FontFamily, Font.Size);
        }
    }


}
