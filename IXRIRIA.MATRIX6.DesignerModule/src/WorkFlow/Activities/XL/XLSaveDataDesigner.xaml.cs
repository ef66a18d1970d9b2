/*
 * Designer code for the save-data activity. It sets the tooltip and, on button click, calls the
 * view model's plan execution view and then refreshes the plan-name list bound in the XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Activities.Presentation;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    /// <summary>
    /// Interaction logic for XLSaveDataDesigner.xaml
    /// </summary>
    public partial class XLSaveDataDesigner
    {
        public XLSaveDataDesigner()
        {
            InitializeComponent();
            ActivityHelper.SetToolTip(layoutRoot, LanguageManager.msgWFSaveData);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ShowExecutePlan is invoked by name with no arguments. The PlanNames provider is
                // refreshed afterwards so the list re-queries plans once the call returns. A
                // missing or differently typed resource ends in a logged exception.
                InvokeHelper.InvokeMethod(XLWorkFlowModel.CurrentInstance.ViewModel, "ShowExecutePlan", new object[0]);
                //RefreshPlans
                (this.FindResource("PlanNames") as ObjectDataProvider).Refresh();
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
