/*
 * Holds a set of appearance values for a browser view as plain get/set properties, each backed by
 * its own private field with no validation, conversion or change notification. Brushes, colors,
 * margins and one thickness are kept as strings, so turning them into real UI values is left to
 * whatever reads them. Border thickness and title height are integers. Every field except the
 * title icon foreground starts at its type default (null or 0), so readers must cope with unset
 * values.
 */
namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// XBrowserの見た目に関する定義
    /// </summary>
    public class XBrowserStyle
    {
        #region XAML で設定される値

        /// <summary>
        /// Null until assigned; the getter returns whatever was last stored, including null or an
        /// empty string.
        /// </summary>
        private string _title;

        /// <summary>
        /// ブラウザータイトル
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        private string _titleBrush;

        /// <summary>
        /// タイトル背景のBrush
        /// </summary>
        public string TitleBrush
        {
            get
            {
                return _titleBrush;
            }
            set
            {
                _titleBrush = value;
            }
        }

        /// <summary>
        /// Despite the URL suffix in the name, the doc comment treats the value as an enum member
        /// name; the setter stores any string unchecked.
        /// </summary>
        private string _titleIconURL;

        /// <summary>
        /// タイトルアイコンPackIconMaterial列挙名
        /// </summary>
        public string TitleIconURL
        {
            get
            {
                return _titleIconURL;
            }
            set
            {
                _titleIconURL = value;
            }
        }

        private string _borderBrush;
        /// <summary>
        /// 枠の Brush
        /// </summary>
        public string BorderBrush
        {
            get
            {
                return _borderBrush;
            }
            set
            {
                _borderBrush = value;
            }
        }

        /// <summary>
        /// An integer, unlike LayoutBorderThickness, which is text; zero or negative values are
        /// stored as given.
        /// </summary>
        private int _borderThickness;
        /// <summary>
        /// 枠の線幅
        /// </summary>
        public int BorderThickness
        {
            get
            {
                return _borderThickness;
            }
            set
            {
                _borderThickness = value;
            }
        }

        private int _titleHeight;

        /// <summary>
        /// タイトルの高さ
        /// </summary>
        public int TitleHeight
        {
            get
            {
                return _titleHeight;
            }
            set
            {
                _titleHeight = value;
            }
        }

        /// <summary>
        /// Kept as unparsed text, so a malformed margin only shows up where the string is
        /// converted.
        /// </summary>
        private string _gridMargin;
        /// <summary>
        /// Gridのマージン
        /// </summary>
        public string GridMargin
        {
            get
            {
                return _gridMargin;
            }
            set
            {
                _gridMargin = value;
            }
        }

        private string _windowBackground;
        /// <summary>
        /// ウインドウの背景色
        /// </summary>
        public string WindowBackground
        {
            get
            {
                return _windowBackground;
            }
            set
            {
                _windowBackground = value;
            }
        }

        /// <summary>
        /// Separate from BorderThickness and held as a string rather than an int, so its format is
        /// whatever the reader expects.
        /// </summary>
        private string _layoutBorderThickness;

        public string LayoutBorderThickness
        {
            get
            {
                return _layoutBorderThickness;
            }
            set
            {
                _layoutBorderThickness = value;
            }
        }

        private string _layoutBorderColor;

        public string LayoutBorderColor
        {
            get
            {
                return _layoutBorderColor;
            }
            set
            {
                _layoutBorderColor = value;
            }
        }

        /// <summary>
        /// Starts as null, so a reader sees no button foreground until one is assigned.
        /// </summary>
        private string _windowButtonForeground;

        public string WindowButtonForeground
        {
            get
            {
                return _windowButtonForeground;
            }
            set
            {
                _windowButtonForeground = value;
            }
        }

        /// <summary>
        /// The only field with a non-default start value: it reads "White" even if never set, and
        /// assigning null replaces it with null.
        /// </summary>
        private string _windowTitleIconForground = "White";

        public string WindowTitleIconForground
        {
            get
            {
                return _windowTitleIconForground;
            }
            set
            {
                _windowTitleIconForground = value;
            }
        }

        #endregion XAML で設定される値
    }
}
