/*
 * Editor panel for an execute-plan action that loads its XAML layout and, like the other action
 * panels, holds a MainUI reference set by its owner; its selection handler runs no code.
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
    /// UIExecutePlan.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UIExecutePlan : UserControl
    {
        #region Action 추가에 사용되는 타겟을 선택하는 동작들을 구현합니다.

        public UIActionPlanMain MainUI = null;
        public UIExecutePlan()
        {
            InitializeComponent();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        #endregion
    }
}
