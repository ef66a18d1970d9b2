/*
 * StyleItem stores a text style as strings and flags that XmlSerializer can read and write, and
 * derives WPF values from them: font family, size, style, weight, underline, brushes and a border
 * thickness. Each setter raises PropertyChanged under the name of the derived property it affects,
 * so bindings to the derived values refresh. Colour strings go through getColor, which takes a
 * fixed set of colour names or falls back to ARGB hex via GetColorValueFromHexa; border text goes
 * through getThickness. The background brush is cached and rebuilt only when BackColor is set,
 * while the other brushes are built again on every read. Clone copies the style into a new item,
 * and getStyleElement turns it into a Border holding a TextBlock.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls
{
    /// <summary>
    /// Raw settings are marked XmlAttribute or XmlText, and every derived WPF value is XmlIgnore,
    /// so only the strings and flags are serialized.
    /// </summary>
    public class StyleItem : KeyValueItem, INotifyPropertyChanged
    {
        /// <summary>
        /// Name reads Value but writes both Key and Value, so after an assignment Key and Value
        /// hold the same string.
        /// </summary>
        [XmlIgnore()]
        public string Name { get { return this.Value; } set { this.Key = value; this.Value = value; this.NotifyPropertyChanged("Name"); } }

        private string mDescription = "";
        [XmlAttribute()]
        public string Description { get { return this.mDescription; } set { this.mDescription = value; this.NotifyPropertyChanged("Description"); } }

        private string mFontName = "";
        /// <summary>
        /// The setter raises "FontFamily" rather than "FontName", so a binding on FontFamily
        /// refreshes after a font name change.
        /// </summary>
        [XmlAttribute()]
        public string FontName { get { return this.mFontName; } set { this.mFontName = value; this.NotifyPropertyChanged("FontFamily"); } }

        /// <summary>
        /// An empty font name gives the "Portable User Interface" family. Otherwise the result
        /// comes from getFontFamily and can be null.
        /// </summary>
        [XmlIgnore()]
        public System.Windows.Media.FontFamily FontFamily { get { if (string.IsNullOrEmpty(this.mFontName)) return new FontFamily("Portable User Interface"); else return StyleItem.getFontFamily(this.mFontName); } }

        /// <summary>
        /// This returns null when construction throws, so callers must accept a null family.
        /// </summary>
        public static System.Windows.Media.FontFamily getFontFamily(string val) { try { return new System.Windows.Media.FontFamily(val); } catch { return null; } }

        private double mFontSize = 11;
        /// <summary>
        /// The setter stores the raw number, but the getter reports a stored 0 as 11 and clamps
        /// anything else to at least 1, so 0.5 and -3 both read as 1.
        /// </summary>
        [XmlAttribute()]
        public double FontSize { get { if (this.mFontSize == 0) return 11; else  return Math.Max(mFontSize, 1); } set { this.mFontSize = value; this.NotifyPropertyChanged("FontSize"); } }

        private bool mItalic = false;
        /// <summary>
        /// Italic, Bold and UnderLine each raise the name of their derived property (FontStyle,
        /// FontWeight, UnderLineText), not their own name.
        /// </summary>
        [XmlAttribute()]
        public bool Italic { get { return this.mItalic; } set { this.mItalic = value; this.NotifyPropertyChanged("FontStyle"); } }
        [XmlIgnore()]
        public System.Windows.FontStyle FontStyle { get { if (this.mItalic) return FontStyles.Italic; else return FontStyles.Normal; } }

        private bool mBold = false;
        [XmlAttribute()]
        public bool Bold { get { return this.mBold; } set { this.mBold = value; this.NotifyPropertyChanged("FontWeight"); } }
        [XmlIgnore()]
        public System.Windows.FontWeight FontWeight { get { if (this.mBold) return FontWeights.Bold; else return FontWeights.Normal; } }
        private bool mUnderLine = false;
        [XmlAttribute()]
        public bool UnderLine { get { return this.mUnderLine; } set { this.mUnderLine = value; this.NotifyPropertyChanged("UnderLineText"); } }
        /// <summary>
        /// When underline is off, this returns null, which leaves a TextBlock with no decorations.
        /// </summary>
        [XmlIgnore()]
        public System.Windows.TextDecorationCollection UnderLineText { get { if (this.mUnderLine) return TextDecorations.Underline; else return null; } }

        /// <summary>
        /// ForeGround returns a new brush on every branch, so the null test here is never true and
        /// the getter reports the stored flag. The setter raises a change only when the new value
        /// is true.
        /// </summary>
        private bool mUseFontColor = true;
        [XmlAttribute()]
        public bool UseFontColor { get { if (this.ForeGround == null) return false; else return this.mUseFontColor; } set { this.mUseFontColor = value; if (this.mUseFontColor) this.NotifyPropertyChanged("ForeGround"); } }


        private string mFontColor = "";
        /// <summary>
        /// The ForeGround change is raised only while the font colour flag is on. When the flag is
        /// off, a new colour string is stored without notifying.
        /// </summary>
        [XmlAttribute()]
        public string FontColor { get { return this.mFontColor; } set { this.mFontColor = value; if (this.mUseFontColor) this.NotifyPropertyChanged("ForeGround"); } }
        /// <summary>
        /// A new brush is built on every read. It is black when the colour string is empty, when
        /// the flag is off, or when getColor falls back to its black default.
        /// </summary>
        [XmlIgnore()]
        public System.Windows.Media.Brush ForeGround { get { try { if (!string.IsNullOrEmpty(this.mFontColor) && this.mUseFontColor) { return new SolidColorBrush(StyleItem.getColor(this.mFontColor, Colors.Black)); } else { return new SolidColorBrush(Colors.Black); } } catch (Exception ex) { return new SolidColorBrush(Colors.Black); } } }

        /// <summary>
        /// For example, " RED " is trimmed and lowered, then matched to Colors.Red. Note that the
        /// hex path below works on the original string, not the trimmed lower-case one.
        /// </summary>
        public static System.Windows.Media.Color getColor(string val, System.Windows.Media.Color defaultColor)
        {
            if (string.IsNullOrEmpty(val))
                return defaultColor;
            else
            {
                try
                {
                    // Named colours are matched case-insensitively after trimming. Anything else
                    // must be an 8-digit ARGB hex value.
                    switch (val.ToLower().Trim())
                    {
                        case "black":
                            return Colors.Black;
                        case "blue":
                            return Colors.Blue;
                        case "brown":
                            return Colors.Brown;
                        case "cyan":
                            return Colors.Cyan;
                        case "darkgray":
                            return Colors.DarkGray;
                        case "gray":
                            return Colors.Gray;
                        case "green":
                            return Colors.Green;
                        case "lightgray":
                            return Colors.LightGray;
                        case "magenta":
                            return Colors.Magenta;
                        case "orange":
                            return Colors.Orange;
                        case "purple":
                            return Colors.Purple;
                        case "red":
                            return Colors.Red;
                        case "transparent":
                            return Colors.Transparent;
                        case "white":
                            return Colors.White;
                        case "yellow":
                            return Colors.Yellow;
                        default:
                            // A value without a leading '#' gets one, so "FF336699" is read as
                            // "#FF336699", giving A=FF, R=33, G=66, B=99.
                            if (val.Substring(0, 1) != "#")
                                val = "#" + val;

                            // Fewer than nine characters is rejected, so "#336699" returns null
                            // here and getColor returns the caller's default.
                            Color? rgbValue = GetColorValueFromHexa(val);
                            if (rgbValue != null)
                            {
                                // Any colour with zero alpha becomes Colors.Transparent, whatever
                                // its RGB digits.
                                if (rgbValue.Value.A == 0)
                                    return Colors.Transparent;
                                return rgbValue.Value;
                            }
                            return defaultColor;
                    }
                }
                catch
                {
                    return defaultColor;
                }
            }
        }

        /// <summary>
        /// Characters 1-2, 3-4, 5-6 and 7-8 are read as the A, R, G and B bytes. The character at
        /// position 0 is skipped without being checked. Anything after position 8 is ignored, so
        /// "#FF336699AA" gives the same colour as "#FF336699".
        /// </summary>
        public static Color? GetColorValueFromHexa(string hexaColor)
        {
            if (string.IsNullOrEmpty(hexaColor))
                return null;
            else if (hexaColor.Length < 9)
                return null;
            else
            {
                try
                {
                    return System.Windows.Media.Color.FromArgb(Convert.ToByte(hexaColor.Substring(1, 2), 16), Convert.ToByte(hexaColor.Substring(3, 2), 16),
                        Convert.ToByte(hexaColor.Substring(5, 2), 16), Convert.ToByte(hexaColor.Substring(7, 2), 16));
                }
                catch
                {
                    // A pair that is not valid hex makes Convert.ToByte throw, and the result is
                    // then null rather than a partial colour.
                    return null;
                }
            }
        }

        /// <summary>
        /// The getter tests the cached brush, which stays null until BackColor is first assigned.
        /// Until then it reports false even though the stored flag is true.
        /// </summary>
        private bool mUseBackColor = true;
        [XmlAttribute()]
        public bool UseBackColor { get { if (this.BackGround == null) return false; else return this.mUseBackColor; } set { this.mUseBackColor = value; if (this.mUseBackColor) this.NotifyPropertyChanged("BackGround"); } }

        private string mBackColor = "";
        /// <summary>
        /// This is the brush cache. Only the BackColor setter writes it, and BackGround returns it
        /// unchanged.
        /// </summary>
        private System.Windows.Media.Brush mBackGround = null;
        /// <summary>
        /// BackColor is serialized as the element's text content rather than as an attribute.
        /// </summary>
        [XmlText()]
        public string BackColor
        {
            get
            {
                return this.mBackColor;
            }
            set
            {
                /// 00. setting
                this.mBackColor = value;

                /// 01. brush setting
                try
                {
                    // An empty string or a disabled flag gives a transparent brush, not null. So
                    // after any BackColor assignment BackGround is non-null, and UseBackColor
                    // reports its stored value.
                    if (!string.IsNullOrEmpty(this.mBackColor) && this.mUseBackColor)
                        this.mBackGround = new SolidColorBrush(StyleItem.getColor(this.mBackColor, Colors.Transparent));
                    else
                        this.mBackGround = new SolidColorBrush(Colors.Transparent);
                }
                catch (Exception ex)
                {
                    this.mBackGround = new SolidColorBrush(Colors.Transparent);
                }

                /// 99. notify event
                if (this.mUseBackColor)
                    this.NotifyPropertyChanged("BackGround");
            }
        }
        /// <summary>
        /// Every brush this class creates is a SolidColorBrush, so once BackColor has been set, the
        /// result depends only on the flag. For example, BackColor "red" with the flag on returns
        /// Colors.Red.
        /// </summary>
        public Color getBackColor(Color defaultColor)
        {
            // The default is returned unless the back colour is enabled and the brush is a
            // SolidColorBrush.
            if (this.UseBackColor)
            {
                if (this.BackGround != null && this.BackGround is SolidColorBrush)
                    return (this.BackGround as SolidColorBrush).Color;
            }
            return defaultColor;
        }



        /// <summary>
        /// This reads mBackColor as a XAML fragment. Only text beginning with "&lt;SolidColorBrush"
        /// is parsed, so a plain value such as "red" returns the default here, even though getColor
        /// would accept it.
        /// </summary>
        public System.Windows.Media.Color getBackgroundColorFromXaml(System.Windows.Media.Color defalutColor)
        {
            if (StartWith(this.mBackColor, "<SolidColorBrush"))
            {
                int idx = IndexOf(this.mBackColor, "Color=\"", 0);
                // A match can never be at index 0 here because the string starts with
                // "<SolidColorBrush".
                if (idx > 0)
                {
                    // This takes the characters between the opening quote and the closing quote,
                    // a named colour or the "#AARRGGBB" form that getColor expects.
                    int end = IndexOf(this.mBackColor, "\"", idx + 7);
                    // For <SolidColorBrush Color="#FF112233"/>, idx is 17, the value starts at 24,
                    // and the closing quote is at 33. That gives Substring(24, 9) = "#FF112233".
                    // When there is no closing quote, the value runs to the end of the string.
                    string color = end < 0 ? this.mBackColor.Substring(idx + 7) : this.mBackColor.Substring(idx + 7, end - idx - 7);
                    return getColor(color, defalutColor);
                }
            }
            return defalutColor;
        }

        /// <summary>
        /// A null argument returns false. A source shorter than the match also returns false, so
        /// StartWith("&lt;Solid", "&lt;SolidColorBrush") is false.
        /// </summary>
        public static bool StartWith(string src, string match)
        {
            // The comparison is ordinal and case-sensitive.
            if (src == null || match == null)
                return false;
            else if (src.Length < match.Length)
                return false;
            else
                return src.Substring(0, match.Length).Equals(match);
        }

        /// <summary>
        /// This is an ordinal character search. It returns -1 when either string is null or cmp is
        /// longer than the rest of src.
        /// </summary>
        public static int IndexOf(string src, string cmp, int startIndex)
        {
            // For example, IndexOf("abcabc", "bc", 2) skips the match at 1 and returns 4. An empty
            // cmp matches at once and returns startIndex, as long as startIndex is not past the
            // end of src.
            if (src == null || cmp == null)
                return -1;
            else
            {
                for (int i = startIndex; i <= src.Length - cmp.Length; i++)
                {
                    int j = 0;
                    for (; j < cmp.Length; j++)
                    {
                        if (src[i + j] != cmp[j])
                            break;
                    }
                    if (j == cmp.Length)
                        return i;
                }
                return -1;
            }
        }


        /// <summary>
        /// There is no setter, so the brush changes only through the BackColor setter. Changing
        /// UseBackColor alone leaves it as it was.
        /// </summary>
        [XmlIgnore()]
        public Brush BackGround
        {
            get { return this.mBackGround; }
        }


        /// <summary>
        /// Off by default. While it is off, BorderThickness is zero and BorderBrush is light gray,
        /// whatever BorderColor and BorderValue hold.
        /// </summary>
        private bool mUseBorderStyle = false;
        [XmlAttribute()]
        public bool UseBorderStyle
        {
            get
            {
                return this.mUseBorderStyle;
            }
            set
            {
                this.mUseBorderStyle = value;
                // Turning the style on or off changes both derived border values, so their
                // bindings are refreshed here too.
                this.NotifyPropertyChanged("UseBorderStyle");
                this.NotifyPropertyChanged("BorderThickness");
                this.NotifyPropertyChanged("BorderBrush");
            }
        }

        private string mBorderColor = "";
        [XmlAttribute()]
        public string BorderColor
        {
            get
            {
                return this.mBorderColor;
            }
            set
            {
                this.mBorderColor = value;
                // The derived border values depend on these settings only while the border style
                // is on, so nothing is raised otherwise.
                if (this.mUseBorderStyle)
                {
                    this.NotifyPropertyChanged("BorderThickness");
                    this.NotifyPropertyChanged("BorderBrush");
                }
            }
        }

        private string mBorderValue = "";
        [XmlAttribute()]
        public string BorderValue
        {
            get
            {
                return this.mBorderValue;
            }
            set
            {
                this.mBorderValue = value;
                if (this.mUseBorderStyle)
                {
                    this.NotifyPropertyChanged("BorderThickness");
                    this.NotifyPropertyChanged("BorderBrush");
                }
            }
        }

        [XmlIgnore()]
        public System.Windows.Thickness BorderThickness
        {
            get
            {
                // The border is zero unless UseBorderStyle is on, whatever BorderValue holds.
                if (!this.mUseBorderStyle)
                    return new Thickness(0);
                else
                {
                    try
                    {
                        return getThickness(this.BorderValue);
                    }
                    catch (Exception ex)
                    {
                        return new Thickness(0);
                    }
                }
            }
        }
        /// <summary>
        /// Every failure path returns a zero thickness. "1,x" gives 0 on all sides rather than Left
        /// 1, because the whole parse is inside the try.
        /// </summary>
        public static System.Windows.Thickness getThickness(string val)
        {
            try
            {
                if (string.IsNullOrEmpty(val))
                    return new Thickness(0);
                else
                {
                    // RemoveEmptyEntries drops blank items, so "1,,2" gives Left 1 and Top 2, and
                    // ",,," gives no tokens and an all-zero thickness from the branch below.
                    string[] token = val.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // A single value gives a uniform thickness, so "2" gives 2 on all four sides.
                    if (token.Length == 1)
                    {
                        // The single-value case converts the whole original string, not the token.
                        return new Thickness(Convert.ToDouble(val));
                    }
                    else
                    {
                        // Values run Left, Top, Right, Bottom. Missing ones stay 0, so "1,2" gives
                        // Left 1 and Top 2.
                        Thickness t = new Thickness();
                        if (token.Length > 0)
                            t.Left = Convert.ToDouble(token[0]);
                        if (token.Length > 1)
                            t.Top = Convert.ToDouble(token[1]);
                        if (token.Length > 2)
                            t.Right = Convert.ToDouble(token[2]);
                        // Tokens past the fourth are ignored.
                        if (token.Length > 3)
                            t.Bottom = Convert.ToDouble(token[3]);
                        return t;
                    }
                }
            }
            catch
            {
                return new Thickness(0);
            }
        }

        /// <summary>
        /// A new brush is built on every read. It is light gray unless the border style is on and
        /// BorderColor is non-empty, and getColor also falls back to light gray when it cannot
        /// parse the colour.
        /// </summary>
        [XmlIgnore()]
        public System.Windows.Media.Brush BorderBrush
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(this.mBorderColor) && this.mUseBorderStyle)
                        return new SolidColorBrush(StyleItem.getColor(this.mBorderColor, Colors.LightGray));
                    else
                        return new SolidColorBrush(Colors.LightGray);
                }
                catch (Exception ex)
                {
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
                }
            }
        }
        /// <summary>
        /// Public, so other code can raise a change for any property name. With no subscribers it
        /// does nothing.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The new item starts with the field defaults. Each value is then copied through its
        /// public setter, which raises PropertyChanged on the clone, though nothing is subscribed
        /// to it yet.
        /// </summary>
        public override object Clone()
        {
            StyleItem item = new StyleItem();

            item.Key = this.Key;
            item.Value = this.Value;
            // Name sets both Key and Value to the source's Value, so the Key copied above is
            // replaced.
            item.Name = this.Name;
            item.Description = this.Description;
            item.FontName = this.FontName;
            // FontSize is read through its getter, so a stored 0 reaches the clone as 11.
            item.FontSize = this.FontSize;
            item.Italic = this.Italic;
            item.Bold = this.Bold;
            item.UnderLine = this.UnderLine;
            // This copies the reported flags, not the stored ones. UseBackColor reports false
            // while the source has no brush, so a source whose BackColor was never assigned gives
            // a clone with the flag off.
            item.UseFontColor = this.UseFontColor;
            // ForeGround is computed on read, so copying FontColor after the flag does not change
            // the clone's brush.
            item.FontColor = this.FontColor;
            // UseBackColor is copied before BackColor because the BackColor setter reads the flag
            // to build the brush, and setting the flag later does not rebuild it.
            item.UseBackColor = this.UseBackColor;
            item.BackColor = this.BackColor;
            // Border thickness and brush are computed on read, so the order of these three copies
            // has no effect on the result.
            item.UseBorderStyle = this.UseBorderStyle;
            item.BorderColor = this.BorderColor;
            item.BorderValue = this.BorderValue;

            return item;
        }

        /// <summary>
        /// Each call builds a new Border and TextBlock that show Name in this style.
        /// </summary>
        public FrameworkElement getStyleElement()
        {
            Border elem = new Border();
            TextBlock txtElem = new TextBlock();
            txtElem.Text = Name;
            txtElem.FontFamily = this.FontFamily;
            txtElem.FontSize = this.FontSize;
            txtElem.FontStyle = this.FontStyle;
            txtElem.FontWeight = this.FontWeight;
            // Null when underline is off, which leaves the text undecorated.
            txtElem.TextDecorations = this.UnderLineText;
            // ForeGround and BorderBrush give each element its own new brush.
            txtElem.Foreground = this.ForeGround;

            // This is the item's cached brush, so every element built from the same item shares
            // one instance. If BackColor was never set, the brush is null and the Border gets no
            // background.
            elem.Background = this.BackGround;
            elem.BorderThickness = this.BorderThickness;
            elem.BorderBrush = this.BorderBrush;

            elem.Child = txtElem;
            return elem;
        }
    }
}
