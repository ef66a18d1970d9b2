/*
 * Handles the designer buttons for the pivot-value activity: the button tagged "Target" lets the
 * user pick a cell range from Excel, and any other tag picks a pivot field name into the property
 * that the tag names.
 */
using System;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    public partial class XLPivotFieldValueDesigner
    {
        public XLPivotFieldValueDesigner()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Button btn = (Button)sender;

                if (btn.Tag.ToString() == "Target") XLWorkFlowModel.GetAddressToModelItem(ModelItem, btn.Tag.ToString(), ActionPlan.GetCellArgs.enGetAddressType.typeRange);
                else XLWorkFlowModel.GetPivotFieldNameToModelItem(ModelItem, btn.Tag.ToString());
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, exp.ToString());
            }
        }
    }
}
