using System;
using System.Drawing;
using System.Windows.Forms;

namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// A balloon tooltip over a window, given by its handle: the text shows when the mouse rests on
    /// the window, or at once over a rectangle of it, under a title with an icon.
    /// </summary>
    public class Tooltip : IDisposable
    {
        private readonly ToolTip mToolTip = new ToolTip();
        private string mTitle = string.Empty;

        public Tooltip()
        {
            mToolTip.ShowAlways = true;
        }

        public bool BallonStyle { get { return mToolTip.IsBalloon; } set { mToolTip.IsBalloon = value; } }
        public Color BorderColor { get; set; }
        public bool CenterTip { get; set; }
        public bool Clickable { get; set; }
        public bool CloseButton { get; set; }
        public Color ForeColor { get { return mToolTip.ForeColor; } set { mToolTip.ForeColor = value; } }
        public int MaximumWidth { get; set; }
        public bool MultiLine { get; set; }
        public float Opacity { get; set; }
        public bool RightToLeft { get; set; }
        public Color TitleColor { get; set; }
        public int AutoPopDelay { get { return mToolTip.AutoPopDelay; } set { mToolTip.AutoPopDelay = value; } }
        public bool UseAnimation { get { return mToolTip.UseAnimation; } set { mToolTip.UseAnimation = value; } }
        public bool UseFading { get { return mToolTip.UseFading; } set { mToolTip.UseFading = value; } }
        public FadeStyle FadeOut { get; set; }
        public int FadeDelay { get; set; }
        public bool UseVisualStyle { get; set; }
        public Size Size { get; set; }

        /// <summary>The text shown while the mouse rests on the window.</summary>
        public void SetToolTip(IntPtr hwnd, string text)
        {
            Control control = Control.FromHandle(hwnd);
            if (control != null) mToolTip.SetToolTip(control, Wrap(text));
        }

        /// <summary>Shows the text at once below the rectangle of the window.</summary>
        public void SetToolTipByRect(IntPtr hwnd, string text, Rectangle rectangle)
        {
            Control control = Control.FromHandle(hwnd);
            if (control != null) mToolTip.Show(Wrap(text), control, rectangle.Left, rectangle.Bottom, AutoPopDelay);
        }

        public void SetTipTitle(string title, OsIcon icon)
        {
            mTitle = title ?? string.Empty;
            mToolTip.ToolTipTitle = mTitle;
            switch (icon)
            {
                case OsIcon.ErrorLarge: mToolTip.ToolTipIcon = ToolTipIcon.Error; break;
                case OsIcon.WarningLarge: mToolTip.ToolTipIcon = ToolTipIcon.Warning; break;
                case OsIcon.None: mToolTip.ToolTipIcon = ToolTipIcon.None; break;
                default: mToolTip.ToolTipIcon = ToolTipIcon.Info; break;
            }
        }

        public void RemoveTip(IntPtr hwnd)
        {
            Control control = Control.FromHandle(hwnd);
            if (control == null) return;
            mToolTip.Hide(control);
            mToolTip.SetToolTip(control, null);
        }

        /// <summary>Breaks a multi-line text so no line is wider than MaximumWidth pixels.</summary>
        private string Wrap(string text)
        {
            if (!MultiLine || MaximumWidth <= 0 || string.IsNullOrEmpty(text)) return text;
            string result = string.Empty, line = string.Empty;
            foreach (string word in text.Split(' '))
            {
                string next = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && TextRenderer.MeasureText(next, SystemFonts.DefaultFont).Width > MaximumWidth)
                {
                    result += line + "\n";
                    line = word;
                }
                else line = next;
            }
            return result + line;
        }

        public void Dispose()
        {
            mToolTip.Dispose();
        }
    }
}
