/*
 * Editor panel for a clear action whose button lets the user pick the range the action clears.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan
{
    /// <summary>
    /// UIClear.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UIClear : UserControl
    {
        #region Action 추가에 사용되는 타겟을 선택하는 동작들을 구현합니다.

        public UIActionPlanMain MainUI = null;
        public UIClear()
        {
            InitializeComponent();            
        }
     
        /// <summary>
        /// Needs a ClearAction as DataContext and MainUI set by the owner. The current Range goes
        /// to MainUI.GetCellAdress as the starting value, and the returned address replaces it. Any
        /// exception is dropped without logging.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ClearAction action = this.DataContext as ClearAction;
                if (action == null) return;

                Button btn = sender as Button;

                switch (btn.Name)
                {
                    case "btnClear":
                        action.Range = MainUI.GetCellAdress(action, action.Range, GetCellArgs.enGetAddressType.typeRange);
                        break;

                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
