/*
 * Hosts one Excel instance, obtained through an agent, together with a late-bound module object
 * inside it, and exposes that module to callers through reflection-style calls such as MacroCall,
 * InvokeMethod and SetProperty. CreateXLModule must run first: it stores the property set, obtains
 * the Excel application, module and event source from the agent, connects the event sink, and
 * records the process id. Module events arrive through the sink and are split into ordinary events
 * and UI-state control events. Recovery goes through HelthCheck, KillApplication and
 * RestartApplication, which reuse the stored property set. Dispose detaches the sink, closes every
 * workbook without saving and releases the agent.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using UTIL = IXRIRIA.ZENRELIO.Core.Util;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Win32;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    [ComVisible(true)]
    public class XLModuleHelper : IDisposable
    {
        private const string LogName = "i-MATRIX.DesignerModule";

        /// <summary>
        /// Process id of the hosted Excel, taken from the property set after the agent call; 0
        /// means unknown, and KillApplication then does nothing to any process.
        /// </summary>
        private uint _xlPID = 0;
        private MatrixProperty _property;
        public MatrixProperty Property { get { return _property; } }
        public bool IsUseAgent
        {
            get
            {
                return _agent.IsUseAgent;
            }
        }
        /// <summary>
        /// Event source filled by reference from the agent and handed to the event sink; it is not
        /// used otherwise here.
        /// </summary>
        private object _vm = null;
        /// <summary>
        /// Late-bound module object that every InvokeHelper call in this class targets; it stays
        /// null until CreateXLModule succeeds.
        /// </summary>
        private object _xlmodule = null;
        private Microsoft.Office.Interop.Excel.Application _xlapp = null;
        private XLModuleEventSink _moduleSink;
        private AgentHelper _agent;

        /// <summary>
        /// 엑셀 Application 오브젝트
        /// </summary>
        public Excel.Application ExcelApp
        {
            get
            {
                return _xlapp;
            }
        }
        /// <summary>
        /// 인스턴스의 핸들값
        /// </summary>
        public IntPtr HWndExcel
        {
            get
            {
                IntPtr hWndApp = IntPtr.Zero;
                try
                {
                    // Starts from the application window; on SDI versions each workbook has its
                    // own window, so the active window's handle replaces it. If there is no active
                    // window, the application handle is kept. Any COM failure yields IntPtr.Zero
                    // instead of throwing.
                    hWndApp = (IntPtr)_xlapp.Hwnd;
                    if (_property.AppInfo.IsSDIVersion())
                    {
                        if (_xlapp.ActiveWindow != null)
                        {
                            int hwnd = (int)UTIL.InvokeHelper.GetPropertyValue(_xlapp.ActiveWindow, "Hwnd");
                            hWndApp = (IntPtr)hwnd;
                        }
                    }
                }
                catch (Exception ex)
                {
                    hWndApp = IntPtr.Zero;
                    UTIL.MTXLoger.LogWrite(UTIL.MTXLoger.enLogType.Error, "HWndApp Get fail {0}", ex.Message);
                }
                return hWndApp;
            }
        }
        public uint XLPID
        {
            get { return _xlPID; }
        }

        /// <summary>
        /// Read only when the event sink is built in CreateApplication, so it must be set before
        /// CreateXLModule or RestartApplication to take effect.
        /// </summary>
        public bool UseAsyncEvent { get; set; }
        #region Events

        public event EventHandler<XLModuleEventArgs> OnEvent;
        public event EventHandler<XLModuleEventArgs> OnControlEvent;
        #endregion

        public XLModuleHelper()
        {
            // CreateApplication sets the Excel culture again before each start, so restarts also
            // get it.
            XLCultureHelper.SetXLCulture();
        }

        public void Dispose()
        {
            try
            {
                // Errors are logged and never rethrown, so Dispose can run while Excel is already
                // unreachable.
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.DEBUG, "XLModuleHelper Dispose Start");

                // The sink is detached before the workbooks close; with EnableEvents also set to
                // false below, the close does not feed events back to subscribers.
                UnadviseSink();

                try
                {
                    //저장하지 않고 모두 닫기
                    this.ExcelApp.EnableEvents = false;
                    this.ExcelApp.DisplayAlerts = false;
                    // The count is taken once and index 1 is closed each time, because closing
                    // shifts the 1-based collection down. For example, with 3 workbooks,
                    // Workbooks[1] is closed three times. A single failed close is skipped, so the
                    // loop still makes that many attempts.
                    int cntWorkbook = ExcelApp.Workbooks.Count;
                    for (int i = 1; i <= cntWorkbook; i++)
                    {
                        try
                        {
                            ExcelApp.Workbooks[1].Close(false);
                        }
                        catch { }
                    }
                }
                catch (Exception ex)
                {
                    UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, ex.ToString());
                    // If Excel cannot be driven at all, the process is ended by PID instead.
                    KillApplication();
                }

                _agent.Dispose();
            }
            catch (Exception ex)
            {
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.DEBUG, "XLModuleHelper Dispose End");
        }


        public void UnadviseSink()
        {
            try
            {
                //Sink 연결 해지
                if (_moduleSink != null)
                {
                    // The field is cleared after disposal, so the repeated calls from Dispose and
                    // KillApplication are no-ops the second time.
                    _moduleSink.Dispose();
                    _moduleSink = null;
                }
            }
            catch (Exception ex)
            {
                 UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// 대상 파라미터로 엑셀 모듈 생성
        /// </summary>
        /// <param name="property"></param>
        public void CreateXLModule(MatrixProperty property)
        {
            try
            {
                UTIL.MTXTrace.WritePerfLog(LogName, property.Token, "#CreateXLModule_START#{0}", property.Token);
                _property = property;
                // The version is fixed at 6 on the shared property object, so the caller's
                // instance is changed too.
                _property.AppInfo.MatrixVersion = 6;

                if (property.IsDesignerMode) property.DisplayFormulaBar = true;

                // The ExcelApp accesses below rely on CreateApplication having set _xlapp; if it
                // failed, they throw and the exception is logged here.
                _xlmodule = CreateApplication(property, true);

                // With IgnoreRemoteRequests on, DDE requests from other programs are not served by
                // this instance, so files opened elsewhere do not land in the hosted Excel.
                ExcelApp.IgnoreRemoteRequests = true;
                ExcelApp.Caption = property.AppName;

                /* 엑셀 Registry 값 변경 */
                Common.Util.RecoverXLSettings(_property.AppInfo.Version);
            }
            catch (Exception ex)
            {
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                // The end perf marker is written in finally, so it pairs with the start marker
                // even when creation fails.
                UTIL.MTXTrace.WritePerfLog(LogName, property.Token, "#CreateXLModule_END#{0}", property.Token);
            }
        }

        /// <summary>
        /// Invoke Helper를 통해서 Macro 실행
        /// MTXAPI.MacroCall(string macroName, object param1 = null, object param2 = null, object param3 = null, object param4 = null, object param5 = null, object param6 = null, object param7 = null, object param8 = null, object param9 = null, object param10 = null, object param11 = null, object param12 = null, object param13 = null, object param14 = null, object param15 = null, object param16 = null, object param17 = null, object param18 = null, object param19 = null, object param20 = null, object param21 = null, object param22 = null, object param23 = null, object param24 = null, object param25 = null, object param26 = null, object param27 = null, object param28 = null, object param29 = null, object param30 = null);
        /// </summary>
        /// <param name="macroName">Parameter name of the macro</param>
        /// <param name="param">Macro's arguments</param>
        /// <returns>Macro execution result</returns>
        public object MacroCall(string macroName, object param1 = null, object param2 = null, object param3 = null, object param4 = null, object param5 = null,
            object param6 = null, object param7 = null, object param8 = null, object param9 = null, object param10 = null,
            object param11 = null, object param12 = null, object param13 = null, object param14 = null, object param15 = null,
            object param16 = null, object param17 = null, object param18 = null, object param19 = null, object param20 = null,
            object param21 = null, object param22 = null, object param23 = null, object param24 = null, object param25 = null,
            object param26 = null, object param27 = null, object param28 = null, object param29 = null, object param30 = null)
        {
            // The macro name and the 30 optional arguments are packed into a 31-element array;
            // unused slots stay null. No health check is made, and failures are logged with a null
            // result.
            return InvokeMethod("MacroCall", new object[] {
                macroName, param1, param2, param3, param4, param5,
                param6, param7, param8, param9, param10,
                param11, param12, param13, param14, param15,
                param16, param17, param18, param19, param20,
                param21, param22, param23, param24, param25,
                param26, param27, param28, param29, param30}, false);
        }

        public object InvokeMethodEx(string name, object[] param, bool helthCheck = false)
        {
            object result = null;
            if (helthCheck) HelthCheck();
            // Unlike InvokeMethod, exceptions from the call propagate to the caller.
            result = UTIL.InvokeHelper.InvokeMethodEx(_xlmodule, name, param);

            return result;
        }

        public object InvokeMethod(string name, object[] param, bool helthCheck = false)
        {
            object result = null;
            try
            {
                // HelthCheck only probes and logs; the call proceeds whatever it returns.
                if (helthCheck) HelthCheck();
                result = UTIL.InvokeHelper.InvokeMethod(_xlmodule, name, param);
            }
            catch (Exception ex)
            {
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// 특정 보고서의 포맷호출 추가
        /// </summary>
        /// <param name="reportCode"></param>
        public void OpenExPopup(string reportCode, string param)
        {
            // Builds the popup command text. For example, reportCode "R01" and param "A=1" give
            // "<@c@>REPCODE=R01<@c@>REPOPTION=A=1"; a null or empty param leaves REPOPTION= blank.
            string msg = string.Format("<@c@>REPCODE={0}<@c@>REPOPTION=", reportCode);
            string paramTemp = msg;
            if (!string.IsNullOrEmpty(param)) paramTemp += param;

            object xapi = UTIL.InvokeHelper.GetPropertyValue(_xlmodule, "XAPI", (object[])null);
            // The command is sent only when the module exposes an XAPI object; otherwise the call
            // silently does nothing.
            if (xapi != null)
            {
                UTIL.InvokeHelper.InvokeMethod(xapi, "MessageSend", (int)enCommand.cmdCallPopUp, paramTemp);
            }
        }

        public object GetPropertyValue(string name)
        {
            return UTIL.InvokeHelper.GetPropertyValue(_xlmodule, name);
        }

        //Invoke Helper가 아닌 형태로 Parameter Name에 해당하는 값 리턴        
        public object GetPropertyValueEx(string name)
        {
            return UTIL.InvokeHelperEx.GetPropertyValue(_xlmodule, name);
        }

        public void SetProperty(string name, object value)
        {
            try
            {
                // The value is set through the module's own SetPropertyValue method rather than by
                // a direct property write; failures are logged, not thrown.
                UTIL.InvokeHelper.InvokeMethod(_xlmodule, "SetPropertyValue", name, value);
            }
            catch (Exception ex)
            {
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void RaiseOnEvent(XLModuleEventArgs args)
        {
            if (OnEvent != null)
                OnEvent(this, args);
        }

        private void RaiseOnControlEvent(XLModuleEventArgs args)
        {
            if (OnControlEvent != null)
                OnControlEvent(this, args);
        }

        public bool HelthCheck(bool autoRestart = true)
        {
            bool isUsable = false;
            UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.DEBUG, string.Format("HelthCheck Start"));
            try
            {
                // Reading two properties forces COM round trips into the Excel process; if the
                // process is gone or hung, they throw, and false is returned.
                string dummyResult = _xlapp.Version;
                bool dummyResult2 = _xlapp.Visible;
                isUsable = true;
            }
            catch (Exception)
            {
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.DEBUG, string.Format("HelthCheck Exception"));
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.DEBUG, string.Format("Restart PID:{0}", _xlPID));
            }
            return isUsable;
        }

        public void RestartApplication()
        {
            try
            {
                // A new module is created only when KillApplication reports success, which needs a
                // known PID. CreateXLModule then reuses the stored property set and the existing
                // agent.
                if (KillApplication())
                {
                    CreateXLModule(_property);
                }
            }
            catch (Exception ex)
            {
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, string.Format("RestartApplication Restart PID:{0}\n{1}", _xlPID, ex.ToString()));
            }
        }

        /// <summary>
        /// 현재 활성화된 화면을 그대로 저장함.
        /// </summary>
        /// <returns></returns>
        public string GetActiveWorkbookFile(bool activeSheetOnly = true)
        {
            string fileName = null;
            bool prevEvents = false;
            bool displayAlerts = false;
            Excel.Worksheet sheetObj = null;
            Excel.Workbook activeWbObj = null;
            Excel.Workbook tempWbObj = null;
            try
            {
                // The current EnableEvents and DisplayAlerts values are saved so that finally
                // restores them even if the copy fails.
                prevEvents = this.ExcelApp.EnableEvents;
                displayAlerts = this.ExcelApp.DisplayAlerts;
                this.ExcelApp.EnableEvents = false;
                this.ExcelApp.DisplayAlerts = false;
                activeWbObj = this.ExcelApp.ActiveWorkbook;
                //사용하고 있는 시트 이미지 복사
                sheetObj = this.ExcelApp.ActiveSheet as Excel.Worksheet;
                // Worksheet.Copy with no destination creates a new workbook holding only that
                // sheet and makes it active, which is why ActiveWorkbook is read next.
                sheetObj.Copy();

                //새로 만들어진 WB
                tempWbObj = this.ExcelApp.ActiveWorkbook;

                //기본설정 복사
                tempWbObj.Password = activeWbObj.Password;

                //참고링크 제거하기
                BreakExternalLinks(tempWbObj);

                //값 복사처리 시작
                try
                {
                    //처리된 시트에 값 붙여넣기
                    var targetSheet = tempWbObj.ActiveSheet as Excel.Worksheet;
                    // Copying all cells and pasting them back as values, then as formats, replaces
                    // formulas with their current results while keeping the look. Selecting A1
                    // afterwards clears the full-sheet selection.
                    targetSheet.Cells.Copy();
                    targetSheet.Cells.PasteSpecial(Excel.XlPasteType.xlPasteValues);
                    targetSheet.Cells.PasteSpecial(Excel.XlPasteType.xlPasteFormats);
                    targetSheet.Range["A1"].Select();
                }
                catch (Exception ex)
                {
                    UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, string.Format("CopyValue error {0}", ex.ToString()));
                }
                //필요한 값 보존처리
                fileName = _property.GetTempFilename(IXRIRIA.ZENRELIO.Core.Data.MTXEncoder.GetUniqueKey("WS"), ".xlsx");

                //새 파일로 저장
                tempWbObj.SaveAs(fileName,
                    ConflictResolution: Excel.XlSaveAsAccessMode.xlNoChange);

                //윈도우 제거
                tempWbObj.Close(false);

                // The returned path is made relative by removing everything up to and including
                // WorkPath. For example, WorkPath "C:\W\" and "C:\W\tmp\a.xlsx" give "tmp\a.xlsx".
                // If an error happens before the name is assigned, null is returned.
                int index = fileName.IndexOf(_property.WorkPath);
                fileName = fileName.Substring((index + _property.WorkPath.Length));
            }
            catch (Exception ex)
            {
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.DEBUG, ex.ToString());
            }
            finally
            {
                this.ExcelApp.EnableEvents = prevEvents;
                this.ExcelApp.DisplayAlerts = displayAlerts;
            }

            return fileName;
        }

        private void BreakExternalLinks(Excel.Workbook wbobj)
        {
            try
            {
                // Excel workbook links are listed and broken one by one, so the saved copy no
                // longer refers to the source files. Any failure, including a workbook with no
                // link sources, is ignored so the export continues.
                Array linkArray = (Array)wbobj.LinkSources(Excel.XlLinkType.xlLinkTypeExcelLinks);
                foreach (var str in linkArray)
                {
                    wbobj.BreakLink((string)str, Excel.XlLinkType.xlLinkTypeExcelLinks);
                }
            }
            catch (Exception)
            {
                //do nothing
            }
        }

        #region UT Application Process 종료 관련
        /// <summary>
        /// 내부적으로 생성된 엑셀 Process를 종료함.
        /// </summary>
        private bool KillApplication()
        {
            bool isSuccess = false;
            try
            {
                if (_xlPID == 0)
                {
                    UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.DEBUG, string.Format("KillApplication PID is NULL {0}", _xlPID));
                    isSuccess = false;
                }
                else
                {
                    UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.DEBUG, string.Format("KillApplication START PID {0}", _xlPID));

                    System.Diagnostics.Process process = null;
                    int maxTryCnt = 5;
                    // Each round looks the process up and kills it. The loop ends early only when
                    // the lookup throws, leaving process null, which means the PID no longer
                    // exists; otherwise it runs all 5 rounds, each waiting up to 10 seconds.
                    for (int tryCnt = 0; tryCnt < maxTryCnt; tryCnt++)
                    {
                        process = null;
                        try
                        {
                            process = System.Diagnostics.Process.GetProcessById((int)_xlPID);
                            process.Kill();
                            process.WaitForExit(10000);
                        }
                        catch { }
                        if (process == null)
                        {
                            break;
                        }
                    }
                    try
                    {
                        process = null;
                        // A last lookup checks whether the PID still exists; if it does, an error
                        // is logged, but success is still reported because a PID was known.
                        process = System.Diagnostics.Process.GetProcessById((int)_xlPID);
                    }
                    catch
                    {
                    }
                    if (process != null) UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, string.Format("kill process error PID:{0}", _xlPID));

                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, ex.ToString());
                isSuccess = false;
            }
            finally
            {
                //엑셀의 정상 종료가 안될 시에 멈춤을 대비하여 
                string regName = string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Resiliency", _property.AppInfo.Version);
                if (Registry.CurrentUser.OpenSubKey(regName) != null)
                    Registry.CurrentUser.DeleteSubKeyTree(regName);

                UnadviseSink();
            }

            return isSuccess;
        }
        #endregion

        /// <summary>
        /// 대상 파라미터로 엑셀 모듈 생성
        /// </summary>
        /// <param name="property"></param>
        private object CreateApplication(MatrixProperty property, bool createMenu = false)
        {
            XLCultureHelper.SetXLCulture();
            object objXLModule = null;

            // --------------------------------------------------------------------------------
            // 1. 화면상의 메뉴 숨기기 ( F : OFF, T : ON )
            // --------------------------------------------------------------------------------
            if (!createMenu)
                Common.Util.SetAddinModule(property);
            else
                Common.Util.SetAddinModule(property, false, createMenu);

            // --------------------------------------------------------------------------------
            // 2. 엑셀 Remote 처리 Agent 생성
            // --------------------------------------------------------------------------------
            UTIL.MTXTrace.WritePerfLog(LogName, property.Token, "#Get AgentHelper_START#{0}", property.Token);
            // The agent is created once and kept, so RestartApplication reuses it; it receives the
            // property set by reference.
            if (_agent == null) _agent = new AgentHelper(ref property);
            UTIL.MTXTrace.WritePerfLog(LogName, property.Token, "#Get AgentHelper_END#{0}", property.Token);

            // --------------------------------------------------------------------------------
            //사용 가능한 프로세스 찾거나 생성
            UTIL.MTXTrace.WritePerfLog(LogName, property.Token, "#agent.GetObject_START#{0}", property.Token);
            // The agent returns the Excel application and fills _vm and the module object through
            // the ref parameters; the PID is read from the property set only after this call.
            _xlapp = _agent.GetObject(ref _vm, ref objXLModule);
            UTIL.MTXTrace.WritePerfLog(LogName, property.Token, "#agent.GetObject_END#{0}", property.Token);
            try
            {
                _xlPID = property.AppInfo.ProcessID;
                //ModuleSink 생성
                _moduleSink = new XLModuleEventSink(_vm, UseAsyncEvent);

                //엑셀 Event Sink
                _moduleSink.OnEvent += _moduleSink_OnEvent;

                //엑셀 리본 감추기
                if (!property.IsDesignerMode)
                    _xlapp.ExecuteExcel4Macro("show.toolbar(\"Ribbon\",false)");

                // The module gets a reference back to this helper; the class is ComVisible so the
                // module can call into it.
                UTIL.InvokeHelper.SetPropertyValue(objXLModule, "XLModule", this);
            }
            catch (Exception ex)
            {
                UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                // Reads the stored _property, so CreateXLModule must assign it before this method
                // runs; add-in setup is applied again unless the general add-in is in use.
                if (!Property.UseGeneralXLAddin) Common.Util.SetAddinModule(property);
            }

            UTIL.MTXTrace.WriteLog(LogName, UTIL.MTXTrace.enDebugType.DEBUG, "GetMatrixModule Ready - 9");
            return objXLModule;
        }

        private void _moduleSink_OnControlEvent(object sender, XLModuleEventArgs e)
        {
            RaiseOnControlEvent(e);
        }

        private void _moduleSink_OnEvent(object sender, XLModuleEventArgs e)
        {
            bool isControlEvent = false;
            try
            {
                // Only OnUpdateUIState events carry the IsControlEvent flag. If reading it fails,
                // or the event has another name, the event goes to OnEvent; only a true flag
                // routes it to OnControlEvent.
                if (e.EventName == "OnUpdateUIState")
                    isControlEvent = (bool)UTIL.InvokeHelper.GetPropertyValue(e.EventArgs, "IsControlEvent");
            }
            catch { }

            //현재는 Command 단위로 실행
            if (!isControlEvent)
                RaiseOnEvent(e);
            else
                RaiseOnControlEvent(e);
        }

        public bool IsRunning()
        {
            // Asks the module for its IsRunning property and casts it to bool; no exception is
            // caught here.
            return (bool)UTIL.InvokeHelper.GetPropertyValue(_xlmodule, "IsRunning");
        }
    }
}
