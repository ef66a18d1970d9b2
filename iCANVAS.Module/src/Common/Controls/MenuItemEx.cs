using System;
using System.Windows;
using System.Windows.Controls;
using iCANVAS.Localization;

namespace iCANVAS.Module.Common.Controls
{
    /// <summary>
    /// Menu item whose header is the text of LanguageCode in the current language once it loads;
    /// the header given in XAML is the default.
    /// </summary>
    public class MenuItemEx : MenuItem
    {
        public MenuItemEx()
        {
            Loaded += new RoutedEventHandler(MenuItemEx_Loaded);
        }

        public string LanguageCode { get; set; }

        void MenuItemEx_Loaded(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(LanguageCode)) Header = LocalizationHelper.getString(LanguageCode, Convert.ToString(Header));
        }
    }
}
