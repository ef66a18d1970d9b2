/*
 * Defines a workflow activity that opens a report or web page in a popup and can write the popup's
 * result back into an Excel named range. Execute resolves the report arguments, asks the server
 * for report info, and then takes one of several routes. It hands plain reports to
 * WebSocketHelper, and shows viewer-based reports or URLs in a modal PopupWindow on a separate STA
 * thread. The workflow thread blocks until that window closes. The activity's properties are
 * serialized into the shared workflow Property object before opening, so they must be set before
 * Execute runs.
 */
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL;
using IXRIRIA.MATRIX6.Core.Util.Secure;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Activities;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Text;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    [Designer(typeof(IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.ReportOpenDesigner))]
    public sealed class ReportOpen : XLActivityBase<bool>, INotifyPropertyChanged
    {
        /// <summary>
        /// Key used to read the popup's result from the window's Broker after the dialog closes.
        /// </summary>
        private const string GET_OBJECT_KEY = "hl_result";
        /// <summary>
        /// Fallback for URL whenever the stored value is null or empty.
        /// </summary>
        private const string defaultUrlValue = "http://";

        /// <summary>
        /// Backing field for URL; it can be set to null, but the getter repairs that on each read.
        /// </summary>
        private string url = defaultUrlValue;

        public enOpenMethod OpenMethod { get; set; }
        public enOpenType OpenType { get; set; }

        /// <summary>
        /// Two-line tooltip text: the Name on the first line and "ReportCode:" plus Code on the
        /// second.
        /// </summary>
        public string Tipext
        {
            get
            {
                return string.Format("{0}\nReportCode:{1}", Name, Code);
            }
        }

        public string Code { get; set; }

        public string Name { get; set; }

        public string SheetName { get; set; }

        public string URL
        {
            get
            {
                // Normalizes on read, so URL never returns null or empty; for example, setting ""
                // and reading back gives the default.
                if (string.IsNullOrEmpty(url)) url = defaultUrlValue;
                return url;
            }
            set
            {
                url = value;
            }
        }

        public string NDVariable { get; set; }

        public bool IsReturn { get; set; }
        public enResourceType ReportType { get; set; }

        public int PopupPosition { get; set; }
        public int Left { get; set; }

        public int Top { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool IsRefresh { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<KeyValueItem> ReportArgs { get; set; }

        public string ReportArgsString { get; set; }

        /// <summary>
        /// When DisplayName is still the localized default label, Name is appended on the same
        /// line. When the user has renamed the activity, a second line with the default label and
        /// Name is added instead. Any exception is logged, and the text built so far is returned.
        /// </summary>
        public override string DiagramText
        {
            get
            {
                string text = this.DisplayName;
                try
                {
                    if (string.Compare(this.DisplayName, LanguageManager.ActReportOpen) == 0)
                    {
                        if (!string.IsNullOrEmpty(Name))
                            text += string.Format(" {0}", Name);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(Name))
                            text += string.Format("\n{0} {1}", LanguageManager.ActReportOpen, Name);
                    }
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
                }

                return text;
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Exceptions thrown by subscribers are swallowed, so a failing handler never breaks the
        /// caller.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }
            catch { }
        }



        #region [Constructors]
        /// <summary>
        /// Defaults: popup open type, popup position 2, an empty argument list and refresh after
        /// opening.
        /// </summary>
        public ReportOpen()
        {
            OpenType = enOpenType.Popup;
            PopupPosition = 2;
            ReportArgs = new System.Collections.ObjectModel.ObservableCollection<KeyValueItem>();
            IsRefresh = true;

            this.DisplayName = LanguageManager.ActReportOpen;
        }
        #endregion

        #region [Methods]
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
        }

        /// <summary>
        /// Runs in order: build arguments, look up the report, store serialized command data on the
        /// workflow Property, then open. Any exception outside the popup threads is logged rather
        /// than rethrown, so the workflow continues.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            string argsString = string.Empty;
            string returnValue = string.Empty;
            CommandArgs args = null;
            ShellItem item = null;
            IXRIRIA.MATRIX6.DesignerModule.Views.PopupWindow win = null;

            try
            {
                args = new CommandArgs(enCommand.cmdWorkFlowCommand, "ReportOpen", "");

                //입력파라메터 설정
                if ((ReportArgs == null || ReportArgs.Count == 0)
                    && !string.IsNullOrEmpty(ReportArgsString)
                    && ReportArgsString.Contains("&"))
                {
                    ReportArgs = new System.Collections.ObjectModel.ObservableCollection<KeyValueItem>();
                    var s = ReportArgsString.Split(new char[] { '&' });
                    foreach (var a in s)
                    {
                        if (a.Contains("="))
                        {
                            var s1 = a.Split(new char[] { '=' });
                            ReportArgs.Add(new KeyValueItem(s1[0], s1[1]));
                        }
                    }
                }

                // Each value is resolved through GetRangeValue and also stored as a workflow
                // variable under its key. For a/x and b/y this gives "a=<resolved x>&b=<resolved
                // y>".
                foreach (var arg in ReportArgs)
                {
                    if (!string.IsNullOrEmpty(argsString))
                        argsString += "&";

                    var v = _wfmodel.ViewModel.GetRangeValue(arg.Value, arg.Value);
                    argsString += string.Format("{0}={1}", arg.Key, v);

                    _wfmodel.Property.SetVariable(arg.Key, v);
                }
                // Overwrites the template string with the resolved values. Because ReportArgs is
                // now filled, later runs skip the parsing block above.
                ReportArgsString = argsString;

                // A 2048-bit RSA public key for the server at BaseURL is passed along with the
                // report info request.
                var key = IXRIRIA.MATRIX6.Core.Util.Secure.RSA.GenRSAPublicKeyForMatrixServer(_wfmodel.Property.BaseURL, 2048);
                IXRIRIA.MATRIX6.DesignerModule.Model.ReportArgs reportInfoArgs = WebServiceHelper.GetReportInfo(Code, _wfmodel.Property, key);
                // With no report info, only URL mode can continue: it builds a WebPage item whose
                // Code is URL. Report mode shows a message box and returns without opening
                // anything.
                if (reportInfoArgs == null)
                {
                    if (OpenMethod == enOpenMethod.URL)
                    {
                        ReportType = enResourceType.WebPage;
                        item = new ShellItem();
                        item.Code = URL;
                        Code = URL;
                    }
                    else
                    {
                        MCV.Common.MessageBoxEx.Show("보고서가 존재하지 않습니다.", LanguageManager.MessageTitile);
                        return;
                    }
                }
                else
                {
                    // The resolved argument string rides on the item. A serialized copy of this
                    // activity, including the resolved ReportArgsString, becomes the command
                    // parameter.
                    item = GetReportItem(reportInfoArgs);
                    item.Extention = argsString;
                    item.IsNew = true;

                    args.Params = new object[] { Global.SerializeXML<ReportOpen>(this) };
                }

                // Set on the shared Property before any window opens, so the opening code can read
                // the command and the refresh flag.
                _wfmodel.Property.CommandArgXML = Global.SerializeXML<CommandArgs>(args);
                _wfmodel.Property.AfterOpenRefresh = this.IsRefresh;

                switch (this.OpenMethod)
                {
                    case enOpenMethod.Report:
                        // Item types other than the three handled here open nothing.
                        switch (item.ItemType)
                        {
                            case enResourceType.Report:
                                // Plain reports are opened through WebSocketHelper, with no local
                                // window and no wait.
                                WebSocketHelper.OpenPopup(item, _wfmodel.Property);
                                break;
                            case enResourceType.NSuiteReport:
                            case enResourceType.ReportBuilder:
                                // NSuiteReport uses the CANVAS6 window style and ReportBuilder
                                // uses CANVAS5.
                                IXRIRIA.MATRIX6.DesignerModule.Views.PopupWindow.WINDOW_STYLE winStyle = IXRIRIA.MATRIX6.DesignerModule.Views.PopupWindow.WINDOW_STYLE.NONE;

                                string reportOpenUrl = string.Empty;
                                string baseURL = _wfmodel.Property.BaseURL;
                                string user = _wfmodel.Property.UserCode;

                                if (item.ItemType == enResourceType.NSuiteReport)
                                {
                                    winStyle = IXRIRIA.MATRIX6.DesignerModule.Views.PopupWindow.WINDOW_STYLE.CANVAS6;
                                }
                                else if (item.ItemType == enResourceType.ReportBuilder)
                                {
                                    winStyle = IXRIRIA.MATRIX6.DesignerModule.Views.PopupWindow.WINDOW_STYLE.CANVAS5;
                                }

                                // Both viewer types load the same viewer page, authenticated by an
                                // SSO token for the current user.
                                reportOpenUrl = string.Format("{0}/portal/viewer.jsp?token={1}",
                                    baseURL,
                                    IXRIRIA.MATRIX6.DesignerModule.Common.Util.GetSSOToken(baseURL, user, ""));

                                // The report code is sent as a UTF-8 POST body rather than in the
                                // URL; code "R01" gives "id=R01".
                                string postData = string.Format("id={0}", item.Code);

                                WebFormData formData = new WebFormData();
                                formData.PostData = System.Text.Encoding.UTF8.GetBytes(postData);

                             // WPF windows need an STA thread, so the dialog runs on its own
                             // thread while Execute waits on this event. The finally block sets
                             // the event even if the window fails, so the wait cannot hang on an
                             // exception.
                             var   evt = new AutoResetEvent(false);
                                Thread t = new Thread(new ThreadStart(delegate()
                                {
                                    try
                                    {
                                        KeyValueCollection feature = null;
                                        // Position and size are passed only when Width and Height
                                        // are both positive. For example, 800 by 600 at 10,20
                                        // gives left=10, top=20, width=800, height=600.
                                        if (Width > 0 && Height > 0)
                                        {
                                            feature = new KeyValueCollection();
                                            feature.Add("left", Left.ToString());
                                            feature.Add("top", Top.ToString());
                                            feature.Add("width", Width.ToString());
                                            feature.Add("height", Height.ToString());
                                        }

                                        win = new PopupWindow(_wfmodel.Property, winStyle, null, null, reportOpenUrl, feature, formData, null,true);
                                        // Left and Top both zero means "no position given", so the
                                        // window is centered.
                                        if (Left == 0 && Top == 0)
                                            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                                        // Without NDVariable the dialog is only shown. With it,
                                        // the result under GET_OBJECT_KEY is read after closing
                                        // and written to the Excel range of that name.
                                        if (string.IsNullOrEmpty(NDVariable))
                                        {
                                            win.ShowDialog();
                                        }
                                        else
                                        {
                                            win.ShowDialog();
                                            returnValue = Convert.ToString(win.Broker.GetObject(GET_OBJECT_KEY));
                                            try
                                            {
                                                Excel.Range namedRange = this._wfmodel.XLApp.Range[NDVariable];
                                                namedRange.Value = returnValue;
                                            }
                                            catch (Exception)
                                            {
                                                // Any failure to resolve or write the named range
                                                // shows a message box; the result is otherwise
                                                // discarded.
                                                MCV.Common.MessageBoxEx.Show("지정 된 이름정의변수가 없습니다.", LanguageManager.MessageTitile);
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    finally
                                    {
                                        evt.Set();
                                    }
                                }));
                                t.SetApartmentState(ApartmentState.STA);
                                t.Start();
                                // Blocks the workflow thread until the popup closes or fails; win
                                // and returnValue are shared with the popup thread through closure
                                // capture.
                                evt.WaitOne();

                                break;
                        }
                        break;
                    // Same modal STA pattern as above, but with the DEFAULT window style,
                    // item.Code as the address and no POST data.
                    case enOpenMethod.URL:
                        var event2 = new AutoResetEvent(false);
                        Thread t2 = new Thread(new ThreadStart(delegate()
                        {
                            try
                            {
                                KeyValueCollection feature = null;
                                if (Width > 0 && Height > 0)
                                {
                                    feature = new KeyValueCollection();
                                    feature.Add("left", Left.ToString());
                                    feature.Add("top", Top.ToString());
                                    feature.Add("width", Width.ToString());
                                    feature.Add("height", Height.ToString());
                                }

                                win = new PopupWindow(_wfmodel.Property, PopupWindow.WINDOW_STYLE.DEFAULT, null, null, item.Code, feature, null, null,true);
                                if (Left == 0 && Top == 0)
                                    win.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                                if (string.IsNullOrEmpty(NDVariable))
                                {
                                    win.ShowDialog();
                                }
                                else
                                {
                                    win.ShowDialog();
                                    returnValue = Convert.ToString(win.Broker.GetObject(GET_OBJECT_KEY));
                                    try
                                    {
                                        Excel.Range namedRange = this._wfmodel.XLApp.Range[NDVariable];
                                        namedRange.Value = returnValue;
                                    }
                                    catch (Exception)
                                    {
                                        MCV.Common.MessageBoxEx.Show("지정 된 이름정의변수가 없습니다.", LanguageManager.MessageTitile);
                                    }
                                }
                            }
                            catch
                            {

                            }
                            finally
                            {
                                event2.Set();
                            }
                        }));
                        t2.SetApartmentState(ApartmentState.STA);
                        t2.Start();
                        event2.WaitOne();
                        break;
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        /// <summary>
        /// Maps the server's report info onto a new ShellItem and derives ItemType from
        /// MODULE_CODE. If a conversion throws, the error is logged and the partly filled item is
        /// returned rather than null, because the item is created first.
        /// </summary>
        private ShellItem GetReportItem(IXRIRIA.MATRIX6.DesignerModule.Model.ReportArgs args)
        {
            ShellItem item = null;

            try
            {
                item = new ShellItem();
                item.Code = args.REPORT_CODE;
                item.Name = args.REPORT_NAME;
                item.Authority = Convert.ToInt32(args.AUTHORITY_NO);
                item.ItemType = ReportInfoListArgs.GetResourceTypeFromType(args.MODULE_CODE);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }

            return item;
        }
        #endregion
    }
}
