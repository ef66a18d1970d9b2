/*
 * Code-behind for the XLHideRowCol activity designer. The constructor sets the tooltip on the
 * layout root. The button handler passes the model item, the property name Address and the
 * row/column address type to XLWorkFlowModel.GetAddressToModelItem.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    using IXRIRIA.MATRIX.MultiLanguagePack;
    using IXRIRIA.ZENRELIO.Core.Data;
    using IXRIRIA.ZENRELIO.Core.Util;
    using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
    using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
    using IXRIRIA.MATRIX6.WorkFlowCore;
    using System.Activities;
    using System.Activities.Expressions;
    using System.Activities.Presentation.Metadata;
    using System.Activities.Presentation.Model;
    using System.Activities.Presentation.PropertyEditing;
    using System.Activities.Presentation.View;
    using System.Activities.XamlIntegration;
    using System.Runtime.CompilerServices;



    public partial class XLHideRowColDesigner
    {
        public XLHideRowColDesigner()
        {
            InitializeComponent();
            ActivityHelper.SetToolTip(layoutRoot, LanguageManager.msgWFShowRowCol); 
        }

        void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The property name must match XLHideRowCol.Address, the argument its Execute
                // reads.
                XLWorkFlowModel.GetAddressToModelItem(this.ModelItem, "Address", GetCellArgs.enGetAddressType.typeRowColumn);
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged rather than propagated, so a failed click does not escape
                // the designer's event handler.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }
}
