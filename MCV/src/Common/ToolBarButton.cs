using System.Windows;
using System.Windows.Controls;

namespace MCV.Common
{
    /// <summary>
    /// Designer toolbar button, carrying the code of the control it adds when it has one. Its text
    /// comes from the viewer's language table under "Menu_" + its name without the one-letter
    /// prefix (mSave: Menu_Save).
    /// </summary>
    public class ToolBarButton : Button, IMenuCodeSupport
    {
        public static readonly DependencyProperty MenuCodeProperty =
            DependencyProperty.Register("MenuCode", typeof(string), typeof(ToolBarButton));

        public string MenuCode
        {
            get { return (string)GetValue(MenuCodeProperty); }
            set { SetValue(MenuCodeProperty, value); }
        }

        public void UpdateLocalization()
        {
            if (string.IsNullOrEmpty(Name) || Name.Length < 2) return;
            string text = LocalizationHelper.getString("Menu_" + Name.Substring(1), Content as string ?? Name.Substring(1));
            Content = text;
            ToolTip = text;
        }
    }
}
