using System.Windows;
using System.Windows.Controls;

namespace MCV.Common
{
    /// <summary>
    /// Designer menu item that carries the code of the control it adds. Its header comes from the
    /// viewer's language table under "Menu_" + its name without the one-letter prefix (mNew: Menu_New).
    /// </summary>
    public class MenuItemEx : MenuItem, IMenuCodeSupport
    {
        public static readonly DependencyProperty MenuCodeProperty =
            DependencyProperty.Register("MenuCode", typeof(string), typeof(MenuItemEx));

        public string MenuCode
        {
            get { return (string)GetValue(MenuCodeProperty); }
            set { SetValue(MenuCodeProperty, value); }
        }

        public void UpdateLocalization()
        {
            if (string.IsNullOrEmpty(Name) || Name.Length < 2) return;
            Header = LocalizationHelper.getString("Menu_" + Name.Substring(1), Header as string ?? MenuCode);
        }
    }
}
