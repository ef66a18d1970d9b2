using System;
using DevExpress.XtraBars;
using IxriRia.Meta.Base;

namespace IxriRia.Meta.UserControl
{
    /// <summary>Helpers shared by the designer's panels.</summary>
    public static class UIUtility
    {
        /// <summary>The item's tooltip: the localized title, and the description under it.</summary>
        public static void CreateBarButtonItemTooltip(BaseGlobal global, BarItem item, string titleKey, string descriptionKey)
        {
            item.Hint = global.ReourceHelper.GetString(titleKey) + Environment.NewLine + global.ReourceHelper.GetString(descriptionKey);
        }
    }
}
