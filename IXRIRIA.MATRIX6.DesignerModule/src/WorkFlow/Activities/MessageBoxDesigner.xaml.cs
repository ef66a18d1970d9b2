/*
 * Code-behind for the MessageBox designer surface: the constructor loads the XAML layout and
 * attaches the localized message-box tooltip to layoutRoot, while RegisterMetadata registers no
 * attributes and OnModelItemChanged only defers to the base class.
 */
using System.Windows;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Activities.Presentation;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using System.Activities.Presentation.Metadata;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class MessageBoxDesigner
    {
        public MessageBoxDesigner() {
            InitializeComponent();
            ActivityHelper.SetToolTip(layoutRoot, LanguageManager.msgWFMessageBox);
        }

        public static void RegisterMetadata(AttributeTableBuilder builder) {
        }

        protected override void OnModelItemChanged(object newItem) {
            base.OnModelItemChanged(newItem);
        }
    }
}
