/*
 * Lets the user pick whole rows or columns as the target of the HideRowColAction bound as
 * DataContext, by asking the main editor control for an address and writing the answer back to the
 * action's Range.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using System;
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan
{
    /// <summary>
    /// UIHideRowColumn.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UIHideRowColumn : UserControl
    {
        #region Action 추가에 사용되는 타겟을 선택하는 동작들을 구현합니다.
        /// <summary>
        /// Must be set before a button is clicked, since the click handler asks it for the address.
        /// </summary>
        public UIActionPlanMain MainUI = null;
        public UIHideRowColumn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The picker is asked for whole rows or columns, not an ordinary range.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            HideRowColAction action = this.DataContext as HideRowColAction;
            // Clicks do nothing when the DataContext is not a HideRowColAction.
            if (action == null) return;

            Button btn = sender as Button;

            switch (btn.Name)
            {
                case "btnRange":
                    // The current Range is passed as the starting address, and the returned
                    // address replaces it.
                    action.Range = MainUI.GetCellAdress(action, action.Range, GetCellArgs.enGetAddressType.typeRowColumn);
                    break;
            }
        }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Error, ex.ToString());
            }
        
        }

        #endregion
    }

}
