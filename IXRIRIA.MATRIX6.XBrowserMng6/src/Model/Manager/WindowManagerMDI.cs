/*
 * Tracks the active viewer window for a multi-document window manager, and ends spreadsheet
 * processes left behind by closed viewers. Errors from switching windows are logged instead of
 * thrown. XLProcessManager loads its map of viewer codes to process entries from settings when it
 * is built. A one-minute timer then compares that map with the codes of the open viewers, ends the
 * leftover processes and writes the trimmed map back. AddProcess and the timer share the map under
 * a lock on the instance, and each add and each sweep ends with a save.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using IXRIRIA.MATRIX6.XBrowserMng6.UI;
using IXRIRIA.ZENRELIO.Core.Util;
using Newtonsoft.Json;
using Jint;
using IXRIRIA.MATRIX6.DesignerModule.Util;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model.Manager
{
    public class WindowManagerMDI : WindowManager
    {
        /// <summary>
        /// Any exception from the base setter is logged and swallowed, so callers that switch
        /// windows never see it.
        /// </summary>
        public override ViewerWindow ActiveWindow
        {
            get { return base.ActiveWindow; }
            set
            {
                try
                {
                    base.ActiveWindow = value;
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, e.ToString());
                }
            }
        }

        public WindowManagerMDI(WidgetViewModel vm)
            : base(vm)
        {
        }

        /// <summary>
        /// Sets the fields itself rather than calling base(vm), then makes wnd the first list entry
        /// and the active window. If wnd is null, the event subscription throws and the error is
        /// logged; the list stays empty and ActiveWindow is not set here.
        /// </summary>
        public WindowManagerMDI(WidgetViewModel vm, ViewerWindow wnd)
        {
            try
            {
                this._vm = vm;
                this._windows = new List<ViewerWindow>();                
                this._mainWindow = wnd;
                this._mainWindow.PopupOpendEvent += Viewer_PopupOpendEvent;
                this._windows.Add(this._mainWindow);
                // Goes through the overriding setter, so a failure in the base setter is logged
                // there as well.
                ActiveWindow = this._mainWindow;
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }

        /// <summary>
        /// A null window is ignored, so the current active window stays as it is.
        /// </summary>
        public override void SetActiveWindow(ViewerWindow wnd)
        {
            try
            {
                if (wnd != null)
                {
                    ActiveWindow = wnd;
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }
    }

    /// <summary>
    /// Maps viewer codes to spreadsheet process IDs and stores the map in settings, so entries
    /// outlive a restart. Every minute it kills the Excel processes whose code no open viewer uses;
    /// an ID that another program holds by now is left alone.
    /// </summary>
    public class XLProcessManager
    {
        /// <summary>
        /// Source of the open viewers whose codes decide which entries survive a sweep.
        /// </summary>
        private ServiceViewModel _svm;
        /// <summary>
        /// Keyed by viewer code, so adding an existing code throws inside Dictionary.Add; the error
        /// is logged and the first entry stays.
        /// </summary>
        private Dictionary<string, XLProcessModel> _processes = null;
        private System.Timers.Timer _tmrCollect = null;
        private MemoryMappedFile _mapFile = null;

        public XLProcessManager(ServiceViewModel svm)
        {
            try
            {
                this._svm = svm;
                // An empty setting means nothing was saved before; otherwise the XML written by
                // SaveProcessInfo is read back. If that read throws, the error is logged,
                // _processes stays null and the timer is never created.
                if (String.IsNullOrEmpty(Properties.Settings.Default.XLProcessInfo))
                    this._processes = new Dictionary<string, XLProcessModel>();
                else
                    this._processes = Global.DeSerializeXML<Dictionary<string, XLProcessModel>>(Properties.Settings.Default.XLProcessInfo);

                this._tmrCollect = new System.Timers.Timer(60000); //1분
                this._tmrCollect.Elapsed += _tmrCollect_Elapsed;
                this._tmrCollect.Start();
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, e.ToString());
            }            
        }

        private void _tmrCollect_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Stopped while a sweep runs and restarted in finally, so the next sweep starts a
                // minute after this one ends.
                _tmrCollect.Stop();
                Dictionary<string, XLProcessModel> dicRemoveList;
                // A copy lets the viewer scan and the kills run outside the lock; entries that
                // AddProcess adds meanwhile are not in the copy and wait for the next sweep.
                lock (this)
                    dicRemoveList = new Dictionary<string, XLProcessModel>(this._processes);

                // Example: the map holds A and B, and one open viewer has code A; B stays in the
                // copy, its process is ended, and B is removed from the map while A stays.
                foreach (KeyValuePair<string, WidgetViewModel> kp in _svm.Viewers)
                {
                    if (dicRemoveList.ContainsKey(kp.Value.ViewerCode))
                        dicRemoveList.Remove(kp.Value.ViewerCode);
                }

                foreach (KeyValuePair<string, XLProcessModel> kp in dicRemoveList)
                {
                    try
                    {
                        // GetProcessById throws when no process has that ID; the empty catch turns
                        // that, and a failed Kill, into removing the entry anyway.
                        Process p = Process.GetProcessById((int)kp.Value.PID);
                        if (String.Equals(p.ProcessName, "EXCEL", StringComparison.OrdinalIgnoreCase))
                        {
                            p.Kill();
                            // Waits up to ten seconds per process, which blocks only the sweep
                            // thread, before moving on to the save.
                            p.WaitForExit(10000);
                        }
                    }
                    catch { }

                    // Removed even when nothing was killed, for example when the process had already
                    // exited or its ID now belongs to another program, so it is not retried.
                    lock (this)
                        _processes.Remove(kp.Key);
                }

                // Runs even when nothing was removed.
                SaveProcessInfo();
            }
            catch (Exception er)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, er.ToString());
            }            
            finally
            {
                _tmrCollect.Start();
            }
        }

        public void AddProcess(string code, uint pid)
        {
            try
            {
                // Adding and saving under one lock keeps a sweep from saving between the two;
                // SaveProcessInfo takes the same lock again, which Monitor allows on the owning
                // thread.
                lock (this)
                {
                    this._processes.Add(code, new XLProcessModel(code, pid));
                    this.SaveProcessInfo();
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }

        private void SaveProcessInfo()
        {
            // Saves come from both the timer thread and AddProcess callers; the lock, which guards
            // every use of the map, runs them one at a time.
            lock (this)
            {
                try
                {
                    // The whole map is kept as one XML string, which the constructor reads back on
                    // the next start.
                    Properties.Settings.Default.XLProcessInfo = Global.SerializeXML<Dictionary<string, XLProcessModel>>(this._processes);
                    Properties.Settings.Default.Save();
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, e.ToString());
                }
            }
        }
    }
}
