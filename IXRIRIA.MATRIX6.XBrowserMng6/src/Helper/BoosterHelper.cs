/*
 * Runs two startup jobs and reports each one through OnComplete with a BoosterArgs job type. Start
 * launches a repository query, and StartXLModule builds an Excel-backed XLModuleHelper on its own
 * thread. Both paths share _repositoryCompleted, so outside the book-shell case whichever path
 * finishes first raises "sso" and sets the flag, and the other path then skips it.
 * CreateXLApplication snapshots the caller's property into _portalProperty, adjusts the feature
 * flags, creates the module and merges the caller's variables into the module's own property.
 * DesignerExcuter separately builds a designer-mode module directly from a property and opens a
 * new or existing workbook.
 */
using System;
using System.Collections.Generic;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Threading;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using System.Timers;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Helper
{
    /// <summary>
    /// Event payload that tells an OnComplete handler which job finished: the Excel module or the
    /// repository sign-in.
    /// </summary>
    public class BoosterArgs : EventArgs
    {
        public enJobType Type { get; set; }

        public BoosterArgs(enJobType type)
        {
            this.Type = type;
        }

        public enum enJobType
        {
            xlmodule,
            sso
        }
    }


    /// <summary>
    /// Repository 정보를 이용하여 아래의 기능을 수행함
    /// 1. 사용자의 리파지토리 서버로부터 쿠키/세션/로그인여부 등을 가져오고
    /// 1.1 로그인 체크, 도메인 정보를 사용자의 리파지토리 조회
    /// 2. Excel Connection을 이용하여 Meta Parsing 처리 수행
    /// </summary>
    public partial class BoosterHelper
    {

        /// <summary>
        /// Holds the repository query; DefaultItem reads its result, and its OnComplete drives the
        /// "sso" notification.
        /// </summary>
        private RepositoryHelper _rh;
        private MatrixProperty _property;
        /// <summary>
        /// Receives a copy of the caller's property in CreateXLApplication, taken before the
        /// designer and portal changes are applied.
        /// </summary>
        private MatrixProperty _portalProperty;
        public ShellItem DefaultItem { get { return _rh.DefaultItem; } }
        public XLModuleHelper XLModule { get { return _xlModule; } }

        public event EventHandler<BoosterArgs> OnComplete;
        /// <summary>
        /// Handlers run synchronously on the calling thread, which is either the repository
        /// callback thread or the thread created by StartXLModule.
        /// </summary>
        public void RaiseOnComplete(BoosterArgs.enJobType type)
        {
            if (OnComplete != null)
                OnComplete(this, new BoosterArgs(type));
        }
        /// <summary>
        /// Written only by StartXLModule; it is true when CreateXLApplication left a module in
        /// place.
        /// </summary>
        bool _xlCreated = false;
        /// <summary>
        /// Shared by the repository callback and the StartXLModule thread, so "sso" is raised once
        /// on the non-book-shell path.
        /// </summary>
        bool _repositoryCompleted = false;

        public BoosterHelper(MatrixProperty property)
        {
            _portalProperty = new MatrixProperty();
            _property = property;
            _rh = new RepositoryHelper(property);
            _rh.OnComplete += new EventHandler<IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.RFBArgument>((s, e) =>
            {
                // For a BookShell default item, this branch neither reads nor sets the flag, so
                // "sso" is raised on every repository completion, or never when UsePortalMenu is
                // on.
                if (DefaultItem != null && DefaultItem.ItemType == enResourceType.BookShell)
                {
                    if (property.UsePortalMenu) return;
                    RaiseOnComplete(BoosterArgs.enJobType.sso);
                }
                else
                {
                    if (!_repositoryCompleted)
                    {
                        _repositoryCompleted = true;
                        RaiseOnComplete(BoosterArgs.enJobType.sso);
                    }
                }
            });
        }
        public void Start()
        {
            _rh.Start();
        }

        /// <summary>
        /// Excel is created on a highest-priority thread. "xlmodule" is raised first, only when the
        /// module was created, then "sso" if the repository has not reported yet, so a waiter gets
        /// "sso" even when sign-in has not finished.
        /// </summary>
        public void StartXLModule()
        {
            Thread thd = new Thread(new ThreadStart(() =>
            {
                // Excel 수행
                CreateXLApplication(_property);

                // CreateXLApplication logs its own exceptions and nulls _xlModule, so a failed
                // creation shows up here as null rather than as an exception.
                _xlCreated = _xlModule != null;

                if (_xlCreated)
                    RaiseOnComplete(BoosterArgs.enJobType.xlmodule);

                if (!_repositoryCompleted)
                {
                    _repositoryCompleted = true;
                    RaiseOnComplete(BoosterArgs.enJobType.sso);
                }
            }));
            thd.Priority = ThreadPriority.Highest;
            thd.Start();
        }

        public void Finalize()
        {
        }

        /// <summary>
        /// Does nothing if a module already exists. Any failure is logged and leaves _xlModule
        /// null, so callers never see an exception from it.
        /// </summary>
        protected void CreateXLApplication(MatrixProperty property)
        {
            try
            {
                if (_xlModule == null)
                {
                    MTXTrace.WritePerfLog("XBrowserMng6", this._property.Token, "#CreateApplication_START#:{0}", property.Token);
                    // This runs before the copy below, so for X_PROPERTY the snapshot in
                    // _portalProperty also has UseDirectExcelKill off.
                    if (property.AppInfo.ServiceType == enServiceType.X_PROPERTY) property.UseDirectExcelKill = false;
                    MatrixProperty.CopyValue(property, _portalProperty);
                    _xlModule = new XLModuleHelper();
                    if (property.IsDesignerMode)
                    {
                        property.UseDirectExcelKill = true;
                    }
                    else
                    {
                        //포탈일때는 파일 다른이름으로 저장 빼준다.
                        if (property.AppInfo.ServiceType == enServiceType.PORTAL)
                        {
                            // Clears only the SaveAs bit and leaves every other EnableFeature bit
                            // unchanged. For example, if SaveAs is one of three set bits, the
                            // other two stay set.
                            property.EnableFeature &= ~(int)enFeature.SaveAs;
                        }
                    }

                    try
                    {
                        MTXTrace.WritePerfLog("XBrowserMng6", property.Token, "#CreateXLModule_START#:{0}", property.Token);
                        _xlModule.CreateXLModule(property);
                        MTXTrace.WritePerfLog("XBrowserMng6", property.Token, "#CreateXLModule_END#:{0}", property.Token);
                        if (_xlModule != null)
                        {
                            MTXTrace.WritePerfLog("XBrowserMng6", property.Token, "#SET Variables_START#:{0}", property.Token);
                            // The caller's variables win: a key present in both is overwritten
                            // with the caller's value, a new key is added, and keys that exist
                            // only in the module's property are kept.
                            MatrixProperty newProperty = _xlModule.GetPropertyValue("Property") as MatrixProperty;
                            if (newProperty != null)
                            {
                                foreach (string key in property.Variables.Keys)
                                {
                                    if (!newProperty.Variables.ContainsKey(key))
                                    {
                                        newProperty.Variables.Add(key, property.Variables[key]);
                                    }
                                    else
                                    {
                                        newProperty.Variables[key] = property.Variables[key];
                                    }
                                }
                            }
                            MTXTrace.WritePerfLog("XBrowserMng6", property.Token, "#SET Variables_END#:{0}", property.Token);
                        }
                    }
                    catch (Exception)
                    {
                        // The rethrow goes to the outer catch, which logs it. The icon and timer
                        // steps below are skipped for a failed module.
                        _xlModule = null;
                        throw;
                    }
                    IconHelper.ChangeIcon(_xlModule.ExcelApp.Hwnd, MatrixProperty.AssemblyDirectory + @"\belvelia.ico");
                    MTXTrace.WritePerfLog("XBrowserMng6", property.Token, "#CreateApplication_END#:{0}", property.Token);
                    if (property.ReUseMetaLayout)
                    {
                        #region Parsing 후 Dataset 윈도우 숨기기
                        // One-shot timer: the first Elapsed stops and disposes it, then hides the
                        // dataset window about 500 ms after creation. It runs on a thread-pool
                        // thread, and any error there is swallowed.
                        System.Timers.Timer _Timer = new System.Timers.Timer(500);
                        _Timer.Elapsed += (s, e) =>
                        {
                            try
                            {
                                _Timer.Stop();
                                _Timer.Dispose();
                                _xlModule.InvokeMethod("ShowDatasetWindow", new object[] { false, DesignerModule.Model.enDataSourceType.Advanced }, false);
                            }
                            catch (Exception) { }
                        };
                        _Timer.Start(); 
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // A module whose Excel could not be made is dropped, so it is not reported as created.
                _xlModule = null;
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }

    /// <summary>
    /// Opens the designer directly from a property, without the BoosterHelper repository or
    /// notification flow.
    /// </summary>
    public class DesignerExcuter
    {
        public void CreateDesigner(MatrixProperty property)
        {
            if (property == null) return;
            IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.SetLanguage(property.LanguageCode);
            // Permission is a substring test, so any UserRoll text that contains the character "3"
            // is allowed. Without it, a localized message is shown and nothing is created.
            if (!property.UserRoll.Contains("3"))
            {
                System.Windows.MessageBox.Show(IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.msgNoPermission);
                return;
            }
            // Forces designer mode: workbook and add-in on, direct Excel kill on, OpenWindow
            // disabled, and AdHoc and SaveAs enabled. These flags are set before CreateXLModule
            // reads the property.
            property.IsDesignerMode = true;
            property.EnableWorkbook = true;
            property.DisableFeature |= (int)enFeature.OpenWindow;
            property.UseAddin = true;
            property.UseDirectExcelKill = true;
            property.AppInfo.MatrixVersion = 6;
            property.EnableFeature |= (int)enFeature.AdHoc;
            property.EnableFeature |= (int)enFeature.SaveAs;

            try
            {
                // VariableStrings is parsed as a flat string-to-string JSON object. Any parse
                // error is logged and creation continues with the variables already present.
                System.Web.Script.Serialization.JavaScriptSerializer sr = new System.Web.Script.Serialization.JavaScriptSerializer();
                Dictionary<string, string> varS = sr.Deserialize(property.VariableStrings, typeof(Dictionary<string, string>)) as Dictionary<string, string>;
                if (varS != null)
                {
                    foreach (string key in varS.Keys)
                    {
                        property.SetVariable(key, varS[key]);
                    }
                }
            }
            catch (Exception ex1) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex1.ToString()); }
            try
            {
                XLModuleHelper xlModule = new XLModuleHelper();
                xlModule.CreateXLModule(property);
                // The handler is attached after CreateXLModule returns, so it does not receive
                // events raised during creation. Each listed event name currently does nothing.
                xlModule.OnEvent += new EventHandler<XLModuleEventArgs>((s, e) =>
                {
                    switch (e.EventName)
                    {
                        case "OnCreateComplete":
                            break;
                        case "OnLoadFileComplete":
                            break;
                        case "OnCreateConditionBefore":
                            break;
                        case "OnOpenDocumentComplete":
                            break;
                        case "OnBeforeRefreshData":
                            break;
                        case "OnRefreshDataComplete":
                            break;
                        case "OnMessage":
                            break;
                        case "OnStatusChange":
                            break;
                        case "OnUpdateUIState":
                            break;
                        case "OnCreateConditionComplete":
                            break;
                        case "OnWorkbookBeforeClose":
                            break;
                        case "OnWorkbookActivate":
                            break;
                        case "OnSheetActivate":
                            break;
                    }
                });
                // The same variables are applied again after the module exists. An empty string
                // skips the parse here.
                if (!string.IsNullOrEmpty(property.VariableStrings))
                {
                    System.Web.Script.Serialization.JavaScriptSerializer sr = new System.Web.Script.Serialization.JavaScriptSerializer();
                    Dictionary<string, string> varS = sr.Deserialize(property.VariableStrings, typeof(Dictionary<string, string>)) as Dictionary<string, string>;
                    if (varS != null)
                    {
                        foreach (string key in varS.Keys)
                        {
                            property.SetVariable(key, varS[key]);
                        }
                    }
                }
                // Without an InitUrl a blank workbook is created; otherwise the report at InitUrl
                // is opened under InitReportName.
                if (string.IsNullOrEmpty(property.InitUrl))
                    xlModule.InvokeMethod("New", new object[] { "", false }, false);
                else
                    xlModule.InvokeMethod("Open", new object[] { property.InitUrl, property.InitReportName, "", "" }, false);
            }
            catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
        }
    }
}
