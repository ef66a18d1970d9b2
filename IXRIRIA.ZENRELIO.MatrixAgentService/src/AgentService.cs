/*
 * Runs a RequestController as a Windows service and starts or stops it with the service lifecycle.
 * The constructor sets the service name, links the given AgentProperty back to this instance and
 * ensures the system profile Desktop folders exist. It then builds the controller from that same
 * property object. OnStart guards the first start with a named global mutex: a process that finds
 * the mutex already created kills itself. Start lets callers outside the service manager restart
 * the listener by running OnStop and then OnStart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;
using System.IO;

using IXRIRIA.ZENRELIO.WebSockets.Helper;
using IXRIRIA.ZENRELIO.WebSockets.Controller;
using IXRIRIA.ZENRELIO.WebSockets;
using IXRIRIA.ZENRELIO.WebSockets.Common;
using IXRIRIA.ZENRELIO.WebSockets.Provider;
using IXRIRIA.ZENRELIO.WebSockets.Client;
using IXRIRIA.ZENRELIO.WebSockets.Device;
using IXRIRIA.ZENRELIO.MatrixAgentService.Common;
using IXRIRIA.ZENRELIO.MatrixAgentService.Controller;
using IXRIRIA.ZENRELIO.Secure;
using IXRIRIA.ZENRELIO.MatrixAgentService.Helper;
using IXRIRIA.ZENRELIO.MatrixAgentService.Common.Service;
using IXRIRIA.ZENRELIO.MatrixAgentService.Device;
using System.Net.Sockets;
using System.Management;
using System.Net.NetworkInformation;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IXRIRIA.ZENRELIO.MatrixAgentService
{
    /// <summary>
    /// 매트릭스 웹소켓 에이전트 서비스
    /// </summary>
    public class AgentService : ServiceBase
    {
        #region [ var ]

        /// <summary>
        /// 서비스 속성
        /// </summary>
        AgentProperty _property;

        /// <summary>
        /// 서비스 속성
        /// </summary>
        public AgentProperty Property
        {
            get
            {
                return _property;
            }
        }

        RequestController _listener;

        /// <summary>
        /// The mutex stays non-null after the first OnStart, and OnStart uses that to tell a
        /// restart from a first start.
        /// </summary>
        Mutex _mutex;

        private IContainer components = null;

        #endregion [ var ]

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="property">서비스 속성</param>
        public AgentService(AgentProperty property)
        {
            // InitializeComponent runs first so ServiceName is set before anything else touches
            // the service.
            InitializeComponent();
			
            _property = property;
            // The back-reference is set before the controller is built, so the controller receives
            // a property that already points to this service.
            _property.Service = this;

            CheckEnvironment();

            _listener = new RequestController(_property);
        }

        void CheckEnvironment()
        {
            try
            {
                // Relative to the system directory. For example, "C:\Windows\system32" gives
                // "C:\Windows\system32\config\systemprofile\Desktop".
                string deskTopPath = @"config\systemprofile\Desktop";

                List<string> checkPaths = new List<string>();
                checkPaths.Add(Path.Combine(Environment.SystemDirectory, deskTopPath));
                string fullpath = Path.Combine(Win32API.GetSystemDirectory(), deskTopPath);
                // The API result is added only when it differs from the Environment path, so each
                // distinct folder is checked once.
                if (!checkPaths.Contains(fullpath)) checkPaths.Add(fullpath);

                foreach (string deskTopFullPath in checkPaths)
                {
                    MTXLoger.LogWrite(MTXLoger.enLogType.logDebug, "check desktop folder : {0}", deskTopFullPath);
                    if (!Directory.Exists(deskTopFullPath))
                    {
                        MTXLoger.LogWrite(MTXLoger.enLogType.logDebug, "{0} folder not found", deskTopFullPath);
                        Directory.CreateDirectory(deskTopFullPath);
                    }
                }
                    
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the constructor still goes on to create the
                // controller.
                MTXLoger.LogWrite(MTXLoger.enLogType.logError, ex.ToString());
            }
        }

        public void Start()
        {
            // OnStop catches listener errors, so Start works even when the listener was never
            // started.
            OnStop();
            OnStart(null);
        }
        /// <summary>
        /// 서비스 시작
        /// </summary>
        /// <param name="args">실행 인자</param>
        protected override void OnStart(string[] args)
        {
            MTXLoger.LogWrite(MTXLoger.enLogType.logInfo, "OnStart - Start");

			// Ensures that only one instance of the program is running
			bool single_run = true;
			bool restart = _mutex != null;
			// On the first call the mutex is created with initial ownership requested, and
			// single_run reports whether this process created it. On a restart the stored mutex is
			// reused and single_run stays true.
			Mutex mutex = restart ? _mutex : new Mutex(true, @"Global\{DF014542-2B99-46DD-932D-7A9F858241B8}", out single_run);
			_mutex = mutex;

			if (!single_run)
			{
				Process.GetCurrentProcess().Kill();
			}
			else
			{
				// Mutex ownership is recursive, so the creating thread acquires it a second time
				// here. The single ReleaseMutex in finally drops only that second hold.
				if (restart || mutex.WaitOne(TimeSpan.Zero, true))
				{
					try
					{
						_listener.Start();
					}
					catch (Exception ex)
					{
                        MTXLoger.LogWrite(MTXLoger.enLogType.logError, ex.ToString());

                        // A listener that fails to start ends the whole process after the error is
                        // logged.
                        Process.GetCurrentProcess().Kill();
					}
					finally
					{
						// Releasing happens only on a first start, because a restart skips the
						// WaitOne acquisition.
						if (!restart) mutex.ReleaseMutex();
					}
				}

                MTXLoger.LogWrite(MTXLoger.enLogType.logInfo, "OnStart - End");
            }
        }

        /// <summary>
        /// 서비스 종료
        /// </summary>
        protected override void OnStop()
        {
            MTXLoger.LogWrite(MTXLoger.enLogType.logInfo, "OnStop - Start");

            try
            {
                // Errors from stopping the listener are logged and not rethrown, so the service
                // stop and the Start sequence always proceed.
                _listener.Stop();
            }
            catch(Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.logError, ex.ToString());
            }
            MTXLoger.LogWrite(MTXLoger.enLogType.logInfo, "OnStop - Stop");
		}


        /// <summary>
        /// 서비스 일시정지
        /// </summary>
        protected override void OnPause()
        {
            // Pausing only writes a log entry. The listener keeps running.
            MTXLoger.LogWrite(MTXLoger.enLogType.logInfo, "OnPause");
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose call, not from the
            // finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "IXRIRIA AgentService6";
        }
    }
}
