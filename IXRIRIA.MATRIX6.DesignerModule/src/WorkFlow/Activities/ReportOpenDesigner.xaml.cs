/*
 * A designer view for a workflow activity that opens another report in a popup. Picking a report
 * fills the static DialogSetting from XLWorkFlowModel.CurrentInstance, then shows the file dialog,
 * then writes the chosen file's code, name and type into the activity's ModelItem. A grid inside
 * the cpMain content template edits the ReportArgs collection and is rebound after each change. A
 * check box shows or hides the return grid and clears NDVariable when unchecked, and the range
 * buttons write picked cell addresses into model properties.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule;
using IXRIRIA.MATRIX6.DesignerModule.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using iCANVAS.Dialog;
using System;
using System.Activities.Presentation.Metadata;
using System.Activities.Presentation.Model;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    public partial class ReportOpenDesigner : INotifyPropertyChanged
    {
        #region 프로퍼티
        /// <summary>
        /// Backing field, true only while the URI text box holds an absolute URI.
        /// </summary>
        private bool _hasValidURI;
        public bool HasValidURI
        {
            get
            {
                return _hasValidURI;
            }
            set
            {
                _hasValidURI = value;
                // Raised so that bindings on HasValidURI read the new value.
                OnPropertyChanged("HasValidURI");
            }
        }
        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so it cannot become null between the check and the
            // call if a subscriber detaches.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
        public ReportOpenDesigner()
        {
            InitializeComponent();
            ActivityHelper.SetToolTip(layoutRoot, "다른 보고서를 팝업으로 띄울 수 있습니다.");
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                // These settings must be in DialogSetting before ShowOpenFileDialog, so the dialog
                // uses the current user's identity, language and repository.
                var matrixProp = XLWorkFlowModel.CurrentInstance.Property;
                // DeptPath is overwritten only when OrgPath is non-empty; otherwise the previous
                // static value stays.
                if (!string.IsNullOrEmpty(matrixProp.OrgPath)) DialogSetting.DeptPath = matrixProp.OrgPath;
                DialogSetting.UserCode = matrixProp.UserCode;
                DialogSetting.FolderNameSpace = matrixProp.FolderNameSpace;
                DialogSetting.LanguageCode = matrixProp.LanguageCode;
                DialogSetting.LanguageIndex = matrixProp.LanguageIndex;
                DialogSetting.RepositoryDbType = (enDBType)matrixProp.RepositoryDBType;
                // The servlet path is appended to BaseURL as is, so a BaseURL ending in a slash
                // gives a doubled slash.
                DialogSetting.ServiceURL = matrixProp.BaseURL + "/servlet/Webquery.maf";
                DialogSetting.DefaultFont = matrixProp.DefaultFont;
                DialogSetting.MaxFilterItemCount = 5000;
                DialogSetting.Filter = "i-MATRIX 6 (*.mtzb)|*.mtzb|i-CANVAS 6 (*.mtsd)|*.mtsd|All files (*.*)|*.*";
                if (!string.IsNullOrEmpty(matrixProp.UserRoll))
                {
                    // String.Split keeps empty entries, so "A;;B" passes an empty role between A
                    // and B to AddUserRole.
                    var userRoles = matrixProp.UserRoll.Split(';');
                    foreach (var role in userRoles)
                        DialogSetting.AddUserRole(role);
                }
                var diagResult = FileDialog.ShowOpenFileDialog("i-MATRIX 6 (*.mtzb)|*.mtzb|i-CANVAS 6 (*.mtsd)|*.mtsd|All files (*.*)|*.*");
                // A null result means nothing was chosen, and the model is left unchanged.
                if (diagResult != null)
                {
                    this.ModelItem.Properties["Code"].SetValue(diagResult.FileCode);
                    this.ModelItem.Properties["Name"].SetValue(diagResult.FileName);
                    // ReportType is derived from the file name extension; for example "x.mtsd"
                    // passes ".mtsd" to GetFileTypeFromExtention.
                    this.ModelItem.Properties["ReportType"].SetValue(ShellItem.GetFileTypeFromExtention(System.IO.Path.GetExtension(diagResult.FileName)));
                    XLWorkFlowModel.CurrentInstance.SetReportVariables(diagResult.FileCode);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so values already set on the model before a
                // failure stay set.
                MTXTrace.WriteLog("WorkFlow",
                                    MTXTrace.enDebugType.Error,
                                    ex.ToString());
            }
        }
        protected override void OnModelItemChanged(object newItem)
        {
            try
            {
                // The base call is wrapped so a failure while switching model items is logged
                // instead of escaping the designer.
                base.OnModelItemChanged(newItem);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow",
                                    MTXTrace.enDebugType.Error,
                                    ex.ToString());
            }
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Uri result;
            // This is rechecked on every text change; relative text such as "docs/a" gives false.
            HasValidURI = Uri.TryCreate(((TextBox)sender).Text, UriKind.Absolute, out result);
        }
        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Uri validUri;
            // Only an absolute URI is opened; any other text makes the double-click do nothing.
            if (Uri.TryCreate(((TextBox)sender).Text, UriKind.Absolute, out validUri))            
                Process.Start(new ProcessStartInfo(validUri.AbsoluteUri));            
        }
        private void BtnAddVariable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The new argument starts with localized placeholder name and value texts, and the
                // grid is rebound so the new row appears.
                KeyValueItem kvItem = new KeyValueItem(LanguageManager.VariableName, LanguageManager.VariableValue);
                this.ModelItem.Properties["ReportArgs"].Collection.Add(kvItem);
                Poppulate();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow",
                                    MTXTrace.enDebugType.Error,
                                    ex.ToString());
            }
        }
        private void BtnGetRange_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FrameworkElement fwEle = (FrameworkElement)sender;
                // The clicked row's DataContext is that argument's ModelItem, so the picked range
                // address goes into its Value property; CommitEdit then ends the pending grid
                // edit.
                XLWorkFlowModel.GetAddressToModelItem((ModelItem)fwEle.DataContext, "Value", GetCellArgs.enGetAddressType.typeRange);
                DataGrid grd = cpMain.ContentTemplate.FindName("grdArgs", cpMain) as DataGrid;
                grd.CommitEdit();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule",
                                MTXTrace.enDebugType.Error,
                                ex.ToString());
            }
        }
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FrameworkElement fwEle = (FrameworkElement)sender;
            object data = fwEle.DataContext;
        }
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            Poppulate();
        }
        /// <summary>
        /// The grid sits in cpMain's content template, so it is found by name. Setting ItemsSource
        /// to null first forces a refresh even when the same collection is assigned again.
        /// </summary>
        private void Poppulate()
        {
            try
            {
                DataGrid grd = cpMain.ContentTemplate.FindName("grdArgs", cpMain) as DataGrid;
                grd.ItemsSource = null;
                grd.ItemsSource = this.ModelItem.Properties["ReportArgs"].Collection;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule",
                                MTXTrace.enDebugType.Error,
                                ex.ToString());
            }

        }
        /// <summary>
        /// CellEditEnding fires before the edited value is written, so the rebind is queued at
        /// Background priority to run afterwards.
        /// </summary>
        private void GrdArgs_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Rebinding once the edit has been committed makes the grid show the collection as stored in the model.
            Dispatcher.BeginInvoke(new Action(Poppulate), DispatcherPriority.Background);
        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The return grid is looked up in the template each time, because it is not a named
            // field of this class.
            Grid grd = cpMain.ContentTemplate.FindName("ReturnGrid", cpMain) as Grid;
            grd.Visibility = Visibility.Visible;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            Grid grd = cpMain.ContentTemplate.FindName("ReturnGrid", cpMain) as Grid;
            // NDVariable is cleared so that a hidden return target does not stay in the model.
            this.ModelItem.Properties["NDVariable"].SetValue(null);
            grd.Visibility = Visibility.Collapsed;
        }
        private void BtnRange_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The picked range address is written into this activity's own NDVariable
                // property.
                XLWorkFlowModel.GetAddressToModelItem(this.ModelItem, "NDVariable", GetCellArgs.enGetAddressType.typeRange);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule",
                                MTXTrace.enDebugType.Error,
                                ex.ToString());
            }
        }
    }
}
