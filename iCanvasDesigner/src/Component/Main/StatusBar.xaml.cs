/*
 * Shows the service URL with the user code and the running assembly's version, each under a
 * localized label with an English fallback. The text is set once in the constructor, so later
 * setting changes do not show.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using iCANVAS.Dialog;
using iCANVAS.Localization; // 다국어

namespace iCanvasDesigner.Component.Main
{
    /// <summary>
    /// StatusBar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class StatusBar : UserControl
    {
        public StatusBar()
        {
            InitializeComponent();

            this.Background = SystemColors.MenuBrush;
            FBorderURL.BorderBrush = SystemColors.ActiveBorderBrush;
            FBorderVersion.BorderBrush = SystemColors.ActiveBorderBrush;

            // Reads as the label, the context URL and the user code, with the URL and user code
            // joined by "/@".
            txtURL.Text = string.Format("{0} : {1}/@{2}", LocalizationHelper.getString("STATUS_SERVICE_INFO","URL"), DialogSetting.getContextURL(), DialogSetting.UserCode);
            txtVersion.Text = string.Format("{0} : {1}", LocalizationHelper.getString("STATUS_VERSION_INFO","Version"), Assembly.GetExecutingAssembly().GetName().Version);
        }
    }
}
