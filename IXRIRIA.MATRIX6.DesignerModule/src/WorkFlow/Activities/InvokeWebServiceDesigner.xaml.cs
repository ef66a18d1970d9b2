/*
 * Designer code-behind that edits the web-service activity's ReportArgs rows in a DataGrid held in
 * a content template. Adding a row or finishing a cell edit goes through the ModelItem collection
 * and then rebinds the grid through Poppulate. The range button writes a picked sheet address into
 * a row's Value, which Execute later reads as a range.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Activities.Presentation.Toolbox;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.View;
using System.Activities.Presentation;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.WorkFlowCore.Activities;


using System.Windows.Ink;
using System.Windows.Media.Animation;

using System.Activities.Presentation.PropertyEditing;
using System.Activities.Expressions;
using System.Activities.Statements;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class InvokeWebServiceDesigner
    {
        public InvokeWebServiceDesigner()
        {
            InitializeComponent();
        }

        private void BtnAddVariable_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The new row uses localized placeholder texts for both name and value.
                KeyValueItem item = new KeyValueItem(IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.VariableName, IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.VariableValue);
                // Adding through the ModelItem collection, not the raw list, keeps the change
                // inside the designer's model tree.
                this.ModelItem.Properties["ReportArgs"].Collection.Add(item);

                Poppulate();
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
            }
        }

        private void BtnGetRange_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var el = (System.Windows.FrameworkElement)sender;
                // The clicked button's DataContext is the row's ModelItem, so the picked range
                // address is written into that row's Value property.
                XLWorkFlowModel.GetAddressToModelItem((ModelItem)el.DataContext, "Value", ActionPlan.GetCellArgs.enGetAddressType.typeRange);
                var gridargs = this.cpMain.ContentTemplate.FindName("grdArgs", this.cpMain) as global::System.Windows.Controls.DataGrid;
                // The commit pushes the new value out of any cell still in edit mode.
                gridargs.CommitEdit();
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
            }
        }

        private void Grid_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Poppulate();
        }

        private void Poppulate()
        {
            try
            {
                var gridargs = this.cpMain.ContentTemplate.FindName("grdArgs", this.cpMain) as global::System.Windows.Controls.DataGrid;
                //무조건 재바인딩
                gridargs.ItemsSource = null;
                gridargs.ItemsSource = this.ModelItem.Properties["ReportArgs"].Collection;
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.MSG_DEBUG, ex.ToString());
            }
        }

        private void GrdArgs_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var grid = sender as DataGrid;
            // When CellEditEnding fires the edit is still in progress, so committing and rebinding
            // are put off to Background priority and run after the edit has closed.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (grid != null)
                    grid.CommitEdit(DataGridEditingUnit.Row, true);
                Poppulate();
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

      
    }
}
