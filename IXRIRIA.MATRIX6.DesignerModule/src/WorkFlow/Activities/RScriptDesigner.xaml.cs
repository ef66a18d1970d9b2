/*
 * Code-behind for the RScript designer surface: the constructor loads the XAML layout, and a
 * button click fills the activity's Address argument with a range-type address obtained through
 * XLWorkFlowModel.GetAddressToModelItem.
 */
using System.Windows;
using System;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Activities.Presentation;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class RScriptDesigner
    {
        public RScriptDesigner() {
            InitializeComponent();
        }
        private void Button_Click(object sender, RoutedEventArgs e) {
            try {
                XLWorkFlowModel.GetAddressToModelItem(this.ModelItem, "Address", DesignerModule.ActionPlan.GetCellArgs.enGetAddressType.typeRange);
            }
            catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally {

            }
        }
    }
}
