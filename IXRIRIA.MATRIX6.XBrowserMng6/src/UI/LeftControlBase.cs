/*
 * Base user control for the left navigation area: four virtual tree-loading hooks that do nothing
 * unless a subclass overrides them, plus a static visual-tree collector.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// 左侧导航区域
    /// </summary>
    public class LeftControlBase : UserControl
    {
        public virtual void LoadAllTreeItems()
        {
        }

        public virtual void LoadTreeChildItems(string folderCode)
        {
        }

        public virtual void LoadCommonTreeItems()
        {
        }

        public virtual void LoadCatagoryTreeItems()
        {
        }

        /// <summary>
        /// Collects into items every element whose runtime type equals type exactly, so subclasses
        /// do not match. A matching child is added in the loop, and the Contains check skips it
        /// again on the recursive call, so it appears once. For example, a Grid holding one
        /// TextBox, searched for TextBox, yields one entry. Exceptions are logged, and items keeps
        /// whatever was added up to that point.
        /// </summary>
        public static void GetControl(List<FrameworkElement> items, DependencyObject depObj, Type type)
        {
            try
            {
                if (depObj == null) return;

                if (depObj.GetType() == type && !items.Contains(depObj))
                    items.Add(depObj as FrameworkElement);

                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child.GetType() == type)
                        items.Add(child as FrameworkElement);

                    GetControl(items, child, type);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }
}
