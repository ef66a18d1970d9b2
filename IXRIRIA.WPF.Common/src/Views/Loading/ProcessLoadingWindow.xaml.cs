/*
 * Shows a loading window whose cancel button is shown or collapsed by the CancelEnabled dependency
 * property and, when clicked, cancels the DataSourceBase that the caller stored in the window's
 * Tag.
 */
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.WPF.Common.Views.Loading
{
    /// <summary>
    /// ProcessLoadingWindow.xaml
    /// </summary>
    public partial class ProcessLoadingWindow : Window
    {
        public static readonly DependencyProperty CancelEnabledProperty;

        static ProcessLoadingWindow()
        {
            // CancelEnabled defaults to false, and Inherits lets an ancestor element supply its
            // value.
            var propertyMetaData = new FrameworkPropertyMetadata
            {
                DefaultValue = false,
                AffectsMeasure = true,
                Inherits = true,
                PropertyChangedCallback = new PropertyChangedCallback(OnCancelEnabledPropertyChanged)
            };

            CancelEnabledProperty =
                DependencyProperty.Register("CancelEnabled", typeof(bool), typeof(ProcessLoadingWindow),
                                            propertyMetaData);
        }

        public ProcessLoadingWindow()
        {
            InitializeComponent();
        }

        private static void OnCancelEnabledPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Runs on each change of CancelEnabled: true shows btnCancel, and false collapses it
            // so it takes no layout space.
            if ((bool)args.NewValue)
            {
                (obj as ProcessLoadingWindow).btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                (obj as ProcessLoadingWindow).btnCancel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The caller must place a DataSourceBase in Tag before the user can click cancel.
        /// </summary>
        private void ClickOnCancelButton(object sender, RoutedEventArgs e)
        {
            (this.Tag as IXRIRIA.ZENRELIO.Core.Data.DataSourceBase).Cancel();
        }
    }
}
