/*
 * Extends the WPF virtualizing stack panel with a public way to scroll the item at a given index
 * into view; BringIndexIntoView is protected on the base panel, and any exception it throws is
 * logged rather than passed on.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    public class MyVirtualizingStackPanel : VirtualizingStackPanel
    {
        public void BringIntoView(int index)
        {
            try
            {
                this.BringIndexIntoView(index);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
    }
}
