/*
 * A modal error window that fills its text, title and size once, when WPF raises Loaded, from
 * properties the caller sets between construction and ShowDialog. An error code is turned into
 * message and title through MessageBoxEx. Without a code, the given title and message are used as
 * they are. Detail text fills a third grid row that appears only when detail is present. The width
 * follows the measured message width, so any size the caller set is replaced on load.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace iCANVAS.Localization
{
    public partial class ErrorDialog : Window
    {
        /// <summary>
        /// Loaded can be raised more than once for a WPF window. Without this flag, an error-code
        /// message would be formatted a second time around the already formatted text.
        /// </summary>
        private Boolean _loaded = false;

        public ErrorDialog()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ErrorDialog_Loaded);
            try
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            catch
            {
            }
        }

        public string ErrorCode { get; set; }
        public string TitleText { get; set; }
        public string ErrorMessage { get; set; }
        public string DetailMessage { get; set; }

        void ErrorDialog_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded) return;
            _loaded = true;

            btnOK.Content = LocalizationHelper.getString("OK", "OK");

            if (!string.IsNullOrEmpty(ErrorCode))
            {
                // The caller's ErrorMessage serves only as the fallback text when the code has no
                // message entry.
                ErrorMessage = MessageBoxEx.getErrorMessageFromCode(ErrorCode, ErrorMessage);
                TitleText = MessageBoxEx.getErrorTitleFromCode(ErrorCode);
            }
            else
            {
                // Without an error code, a caller-supplied title is kept; otherwise the XAML title is
                // used as a resource key and is kept as is when no entry matches.
                TitleText = TitleText ?? LocalizationHelper.getString(Title, Title);
            }

            FMessageText.Text = ErrorMessage == null ? "" : ErrorMessage;

            Title = TitleText == null ? LocalizationHelper.getString("ERROR_TITLE", "Error") : TitleText;

            if (!string.IsNullOrEmpty(DetailMessage))
            {
                // Selecting everything first makes the assignment replace the whole detail
                // document instead of inserting at the caret.
                FDetailMessage.SelectAll();
                FDetailMessage.Selection.Text = DetailMessage == null ? "" : DetailMessage;
                // Row 2 holds the detail box; a star height lets it take the space left below the
                // message.
                FLayoutRoot.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
                this.Height = 275;
            }
            else
            {
                FLayoutRoot.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Pixel);
                this.Height = 185;
            }

            // Example: a message measuring 400 gives 480; one measuring 100 gives 180, so the 350
            // minimum applies.
            this.Width = Math.Max(350, getTextWidth(ErrorMessage) + 80);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// The TextBlock is never placed in the dialog, so it is measured with its own default
        /// font. For multi-line text, the width is that of the longest line.
        /// </summary>
        private double getTextWidth(string txt)
        {
            TextBlock tb = new TextBlock();
            tb.Text = txt;
            tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            double width = tb.DesiredSize.Width;

            return Convert.ToInt32(width);

        }

    }
}
