/*
 * Designer code for the sheet-activate activity: it sets a localized tooltip and lets the user
 * pick a range that is written into the activity's Address argument.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Activities.Presentation;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    /// <summary>
    /// Interaction logic for XLSheetActivateDesigner.xaml
    /// </summary>
    public partial class XLSheetActivateDesigner
    {
        public XLSheetActivateDesigner()
        {
            InitializeComponent();
            ActivityHelper.SetToolTip(layoutRoot, LanguageManager.msgWFActiveSheet);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // "Address" must match XLSheetActivate.Address. The address is requested as a
                // range, the same as in the clear designer, and errors are only logged.
                XLWorkFlowModel.GetAddressToModelItem(this.ModelItem, "Address", GetCellArgs.enGetAddressType.typeRange);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.W3WError, ex.ToString());
            }
            finally
            {

            }
        }
    }
}
