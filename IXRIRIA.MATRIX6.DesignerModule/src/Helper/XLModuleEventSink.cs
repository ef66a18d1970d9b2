using System.Diagnostics;
using System;
using System.Runtime.InteropServices;
using System.Threading;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule;
using System.Globalization;


namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// Receives the component's BelveLiaViewModelEvents calls through a COM connection point and
    /// re-raises each one as OnEvent, with the notification's method name as a string in the event
    /// args.
    /// </summary>
    public class XLModuleEventSink : BelveLiaViewModelEvents, IDisposable
    {
        public bool UseAsyncEvent { get; set; }

        private int _cookie;

        public int Cookie
        {
            get { return _cookie; }
        }

        /// <summary>
        /// Native 모듈의 이벤트 연결
        /// </summary>
        /// <param name="module">Native 모들</param>
        public XLModuleEventSink(object module, bool useAsyncEvent)
        {
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                this.UseAsyncEvent = useAsyncEvent;
                _cookie = 0;
                UCOMIConnectionPointContainer container = (UCOMIConnectionPointContainer)module;

                // The connection point is found by this interface GUID, so the events interface
                // must keep the GUID the component exposes.
                Guid id = typeof(BelveLiaViewModelEvents).GUID;

                int retryCount = 0;
                while (true)
                {
                    // The component may not expose the connection point yet. The lookup is tried
                    // at most 7 times with 6 waits of 500 ms between them, so it blocks the
                    // calling thread for up to about 3 seconds.
                    container.FindConnectionPoint(ref id, out _icp);
                    if (_icp != null) break;

                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("ExcelModuleEventSink retry {0}", retryCount));

                    if (5 < retryCount) break;
                    System.Threading.Thread.Sleep(500);
                    retryCount++;
                }

                // If the connection point was never found or Advise fails, the exception is only
                // logged, no events arrive, and Cookie stays 0.
                _icp.Advise(this, out _cookie);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, ex.ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }

        UCOMIConnectionPoint _icp;

        public void Dispose()
        {
            try
            {
                // Unadvise is skipped when no connection point was found. Any error is swallowed,
                // so Dispose never throws.
                if (_icp != null)
                    _icp.Unadvise(_cookie);
            }
            catch { }
        }

        public event EventHandler<XLModuleEventArgs> OnEvent;

        public void RaiseOnEvent(XLModuleEventArgs args)
        {
            Action act = new Action(() =>
            {
                // OnEvent is read when the action runs, so an async handler sees the subscriber
                // list as it is at that moment.
                if (OnEvent != null) OnEvent(this, args);
            });

            if (UseAsyncEvent)
            {
                // In async mode every notification gets its own new thread. Handlers may run
                // concurrently, out of order and off the calling thread.
                Thread th = new Thread(() =>
                {
                    act();
                });
                th.Start();
            }
            else
                act();
        }

        #region BelveLiaViewModelEvents
        /// <summary>
        /// 엑셀이 생성됨
        /// </summary>
        public void OnCreateComplete(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnCreateComplete", args));
        }
        /// <summary>
        /// 파일 불러오기 성공
        /// </summary>
        public void OnLoadFileComplete(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnLoadFileComplete", args));
        }
        /// <summary>
        /// 문서가 열림
        /// </summary>
        public void OnOpenDocumentComplete(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnOpenDocumentComplete", args));

            // 문서가 열린 직후 GC를 실시해 이벤트 연동으로 인해 잘려진 COM 참조 개체를 완전히 제거, 메모리 할당 해제
            // COM 개체 라이프사이클 관리 오류
            GC.Collect();
            // The first collection queues finalizers for released COM wrappers, and waiting lets
            // them run. The second pass then reclaims what those finalizers released.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
        /// <summary>
        /// 데이터 보기 전 - 보고서 때문 추가
        /// </summary>
        public void OnBeforeRefreshData(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnBeforeRefreshData", args));
        }
        /// <summary>
        /// 데이터 보기
        /// </summary>
        public void OnRefreshDataComplete(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnRefreshDataComplete", args));
        }
        /// <summary>
        /// 파일 내보내기 전
        /// </summary>
        public void OnExportFileBefore(object args,ref bool Cancel)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnExportFileBefore", args));
        }
        /// <summary>
        /// 파일 내보내기
        /// </summary>
        public void OnExportFileComplete(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnExportFileComplete", args));
        }
        /// <summary>
        /// 워크북 활성화
        /// </summary>
        public void OnWorkbookActivate(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnWorkbookActivate", args));
        }
        /// <summary>
        /// 시트 활성화
        /// </summary>
        public void OnSheetActivate(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnSheetActivate", args));
        }
        /// <summary>
        /// 워크북 닫힘
        /// </summary>
        public void OnWorkbookBeforeClose(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnWorkbookBeforeClose", args));
        }
        /// <summary>
        /// 워크북 열림
        /// </summary>
        public void OnWorkbookOpen(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnWorkbookOpen", args));
        }

        public void OnStatusChange(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnStatusChange", args));
        }

        /// <summary>
        /// 워크북 저장됨
        /// </summary>
        public void OnWorkbookSaved(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnWorkbookSaved", args));
        }

        public void OnMessage(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnMessage", args));
        }

        public void OnHookMessage(object args)
        {
        }

        /// <summary>
        /// UI 상태 업데이트
        ///    - UI변경 시 발생
        ///    - H-Space, V-Space, Hide, Protect, Lock, AutoComplete, Clone
        /// </summary>
        /// <param name="args"></param>
        public void OnUpdateUIState(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnUpdateUIState", args));
        }

        /// <summary>
        /// Sheet Calculate
        /// </summary>
        public void OnSheetCalculate()
        {

        }

        /// <summary>
        /// Instance에 대해서 조건부서식을 생성합니다. 듀얼클릭으로 생성
        /// </summary>
        /// <param name="args"></param>
        public void OnCreateConditionBefore(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnCreateConditionBefore", args));
        }

        /// <summary>
        /// Instance에 대해서 조건부서식을 생성합니다. 듀얼클릭으로 생성
        /// </summary>
        /// <param name="args"></param>
        public void OnCreateConditionComplete(object args)
        {
            RaiseOnEvent(new XLModuleEventArgs("OnCreateConditionComplete", args));
        }

        #endregion
    }
}
