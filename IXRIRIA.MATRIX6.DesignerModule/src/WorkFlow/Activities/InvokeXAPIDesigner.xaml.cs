/*
 * Code-behind for the designer surface attached to InvokeXAPI; its constructor only loads the
 * XAML-defined layout.
 */
using System.Windows;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Activities.Presentation;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class InvokeXAPIDesigner
    {
        public InvokeXAPIDesigner() {
            InitializeComponent();
        }
    }
}
