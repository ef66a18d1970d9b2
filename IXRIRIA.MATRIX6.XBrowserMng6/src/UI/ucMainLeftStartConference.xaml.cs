/*
 * Shows a list of conference items in mainListBox and opens the chosen item's file in the active
 * ViewerWindow. On Loaded, and again before each list load, InitDataContext reads the WidgetModel
 * from DataContext and caches its view model and active window in public fields.
 * LoadConferenceList asks that view model to fill mainListBox for a code. ConferenceListPrev and
 * ConferenceListNext only move SelectedIndex, and the SelectionChanged event that follows builds a
 * ShellItem from the selected ConferenceItemModel and opens it. Items whose type resolves to
 * Report are not opened by this control.
 */
using System;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// ucMainLeftStartConference.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucMainLeftStartConference : LeftControlBase
    {

        public string RootCode { get; set; }
        /// <summary>
        /// These fields stay null until DataContext holds a WidgetModel. Methods that use _vm throw
        /// a NullReferenceException before then, and the exception is caught and logged.
        /// </summary>
        public WidgetViewModel _vm;
        public WidgetModel _model;
        public ViewerWindow _viewerWindow;

        public ucMainLeftStartConference()
        {
            InitializeComponent();
            this.Loaded += ucMainLeftStartConference_Loaded;
        }

        private void ucMainLeftStartConference_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
              InitDataContext();

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void InitDataContext()
        {
            try
            {
                // When DataContext is not a WidgetModel, the cached fields keep whatever values
                // they already had.
                _model = DataContext as WidgetModel;
                if (_model != null)
                {
                    _vm = _model._vm;
                    _viewerWindow = _vm.ActiveWindow;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void LoadConferenceList(string confCode)
        {
            try
            {
                // Reads DataContext again before every load, because this can be called before
                // Loaded has run or after DataContext has changed.
                InitDataContext();
                _vm.GetConferenceList(confCode, mainListBox);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void ConferenceListPrev()
        {
            try
            {
                // Index 0 and no selection (-1) are left unchanged; for example, 3 becomes 2.
                if (mainListBox.SelectedIndex >= 1)
                { 
                    mainListBox.SelectedIndex -= 1;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void ConferenceListNext()
        {
            try
            {
                // With no selection and 3 items, -1 < 2, so the first item gets selected. With an
                // empty list, -1 < -1 is false and nothing changes.
                if (mainListBox.SelectedIndex < mainListBox.Items.Count - 1)
                {
                    mainListBox.SelectedIndex += 1; 
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void OpenFileItem(ConferenceItemModel model)
        {
            try
            {
                // The item key is ReportCode when it is non-empty; otherwise it is FileCode.
                ShellItem item = new ShellItem(
                    string.IsNullOrEmpty(model.ReportCode) ? model.FileCode : model.ReportCode,
                    model.Name
                    );

                // FilePath is the default path; the report branch below replaces it with
                // ReportPath.
                item.FullPath = model.FilePath;

                // 리포트로 선택되었다면
                if (!string.IsNullOrEmpty(model.ReportPath))
                {
                    string ext = System.IO.Path.GetExtension(model.ReportPath);
                    // The item type comes from the report path's extension.
                    item.ItemType = DesignerModule.Helper.WebSocket.ReportInfoListArgs.GetFileTypeFromExtention(ext);
                    item.FullPath = model.ReportPath;
                }
                // 파일로 선택
                else if (!string.IsNullOrEmpty(model.FilePath))
                    item.ItemType = enResourceType.File;

                // The extension is taken from the final FullPath, so "a.pdf" gives ".pdf".
                item.Extention = System.IO.Path.GetExtension(item.FullPath);
                item.IsNew = model.IsFileExecute;

                // Only non-report items are opened. Their description is HTML-decoded first, so
                // "&amp;" is stored as "&".
                if (item.ItemType != enResourceType.Report)
                {
                    _vm.ActiveWindow.SelectMainContent.BookInfo.ConferenceDescription = HttpUtility.HtmlDecode(model.Desc);
                    // File
                    _vm.ActiveWindow.OpenFileItem(item);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void mainListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When the selection is cleared, AddedItems is empty and indexing it throws. A
                // non-ConferenceItemModel item passes null, which fails inside OpenFileItem. In
                // both cases the exception is caught and logged.
                ConferenceItemModel outputList = e.AddedItems[0] as ConferenceItemModel;
                OpenFileItem(outputList);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

    }
}
