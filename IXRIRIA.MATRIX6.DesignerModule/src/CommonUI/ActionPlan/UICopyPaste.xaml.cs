/*
 * Editor panel for a copy-paste action, with localized Value and Format checkbox labels and two
 * buttons that pick the source and destination ranges through the owning MainUI.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using System;
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan
{
    /// <summary>
    /// UICopyPaste.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UICopyPaste : UserControl
    {
        #region Action 추가에 사용되는 타겟을 선택하는 동작들을 구현합니다.

        public UIActionPlanMain MainUI = null;

        public UICopyPaste()
        {
            InitializeComponent();
            chkValue.Content = LanguageManager.lblValue;
            chkFormat.Content = LanguageManager.lblFormat;
        }

        /// <summary>
        /// Dispatches on the clicked button's Name: btnFrom updates From and btnTo updates To, each
        /// through MainUI.GetCellAdress with the current address as its starting value. A
        /// DataContext other than CopyPasteAction does nothing, and exceptions are dropped without
        /// logging.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CopyPasteAction action = this.DataContext as CopyPasteAction;
                if (action == null) return;

                Button btn = sender as Button;

                switch (btn.Name)
                {
                    case "btnFrom":
                        action.From = MainUI.GetCellAdress(action, action.From, GetCellArgs.enGetAddressType.typeRange);
                        break;
                    case "btnTo":
                        action.To = MainUI.GetCellAdress(action, action.To, GetCellArgs.enGetAddressType.typeRange);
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
