/*
 * Code-behind for the ShowCondition designer surface: the constructor loads the XAML layout and
 * then attaches the localized show/hide condition tooltip to layoutRoot.
 */
using System.Windows;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Activities.Presentation;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class ShowConditionDesigner
    {
        public ShowConditionDesigner() {
            InitializeComponent();
            ActivityHelper.SetToolTip(layoutRoot, LanguageManager.msgWFShowCondition);
        }
    }
}
