using System;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Metadata;
using System.ComponentModel;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Model;
using ExcelApp = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    #region XLSheetActivate Activity

    /// <summary>
    /// Represents an activity that shows the i-MATRIX Input file's SpreadSheet.
    /// </summary>
    [Designer(typeof(XLSheetActivateDesigner))]
    public sealed class XLSheetActivate : XLActivityBase<bool>
    {
        private InArgument<string> _address;
        private ExcelApp::Range _rng;
        private string _sheetName;
        private ExcelApp::Worksheet _sh;

        /// <summary>
        /// Gets or sets the input address. 
        /// </summary>
        /// <remarks>
        /// It can accept string.
        /// </remarks>
        public InArgument<string> Address
        {
            // Address and SheetName getters and setters keep the stored argument and the matching
            // Excel object in step; reading syncs from the object, writing syncs the object from
            // the value.
            get
            {
                SyncArgumentFromObject(ref _address, _rng);
                return _address;
            }
            set
            {
                _address = value;
                SyncObjectFromArgument(ref _rng, _address);
            }
        }

        /// <summary>
        /// Gets or sets the name of the current SpreadSheet.
        /// </summary>
        /// <remarks>
        /// It can accept string.
        /// </remarks>
        public string SheetName
        {
            get
            {
                SyncArgumentFromObject(ref _sheetName, _sh);
                return _sheetName;
            }
            set
            {
                _sheetName = value;
                SyncObjectFromArgument(ref _sh, _sheetName);
            }
        }

        public Boolean IsRefresh
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the XLSheetActivate class.
        /// </summary>
        public XLSheetActivate()
        {
            this.DisplayName = LanguageManager.ActSheetActivate;
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

        }

        /// <summary>
        /// Order matters: events are enabled, the sheet is activated, then the range, then the
        /// optional refresh; the previous EnableEvents value is restored in finally.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            ExcelApp::Application Excel = null;

            Boolean prevEnableEvents = false;

            try
            {
                //Get the argument from the xaml.
                GetArguments(context);

                Excel = XLWorkFlowModel.CurrentInstance.XLApp;
                // The previous state is kept so the finally block can put it back.
                prevEnableEvents = Excel.EnableEvents;
                // Events are forced on so sheet and selection changes raise Excel's event handlers
                // during this step.
                Excel.EnableEvents = true;

                // Sheets are looked up by name in the model's workbook; an unknown name throws and
                // is only logged.
                ExcelApp::Worksheet ws = XLWorkFlowModel.CurrentInstance.Book.BookObject.Sheets[this.SheetName];
                ws.Activate();

                if (_rng != null)
                {
                    // The stored range is resolved again from its A1 address on the application,
                    // so the range activated is on the sheet just made active.
                    ExcelApp::Range rng = XLWorkFlowModel.ExcelApp.get_Range(_rng.Address[Type.Missing,Type.Missing,ExcelApp::XlReferenceStyle.xlA1,Type.Missing,Type.Missing], Type.Missing);
                    rng.Activate();
                }

                if (this.IsRefresh)
                {
                    // IsRunning is cleared before RefreshData, presumably so the refresh is not
                    // blocked by the running flag.
                    XLWorkFlowModel.CurrentInstance.SetProperty("IsRunning", false);

                    XLWorkFlowModel.CurrentInstance.InvokeMethod("RefreshData", new object[] { "", "", false },false);
                }
                
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("WorkFlow", MTXTrace.enDebugType.W3WError, ex.ToString());
            }
            finally
            {
                // If XLApp could not be read, Excel is still null here and there is nothing to
                // restore.
                if (Excel != null)
                    Excel.EnableEvents = prevEnableEvents;
            }
        }
    }
    #endregion
}
