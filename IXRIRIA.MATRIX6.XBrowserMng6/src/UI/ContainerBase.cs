/*
 * Base user control for the content display area that offers visual-tree helpers: a static search
 * for the first element of a given type, and a recursive collector of buttons. Both walk children
 * depth-first with VisualTreeHelper and log any exception through MTXTrace instead of throwing, so
 * on failure callers see null or a partly filled list.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// 公版畫面(內容顯示區域)
    /// </summary>
    public class ContainerBase : UserControl
    {
        /// <summary>
        /// Returns depObj itself when it is already a T; otherwise scans its children in order. A
        /// direct child of type T wins and ends the loop. Failing that, the first child subtree
        /// whose recursive search finds a match stops descent into the remaining siblings'
        /// subtrees. Returns null when nothing matches, when depObj is null, or after an exception
        /// has been logged.
        /// </summary>
        public static DependencyObject FindControl<T>(DependencyObject depObj)
        {
            try
            {
                DependencyObject childWindow = null;
                if (depObj == null) return null;
                if (depObj is T) return depObj;
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child is T)
                    {
                        childWindow = child;
                        break;
                    }

                    if (childWindow == null)
                        childWindow = FindControl<T>(child);
                }
                return childWindow;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Appends each Button found below depObj to btnList. A Button's own subtree is not
        /// searched, so buttons nested inside another button are not collected.
        /// </summary>
        private void GetButtonControls(DependencyObject depObj, ref List<Button> btnList)
        {
            try
            {
                if (depObj == null) return;
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child is Button)
                    {
                        btnList.Add(child as Button);
                    }
                    else
                    {
                        GetButtonControls(child, ref btnList);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void ExcuteButtonAuthorization(string reportCode, string moduleCode)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }
}
