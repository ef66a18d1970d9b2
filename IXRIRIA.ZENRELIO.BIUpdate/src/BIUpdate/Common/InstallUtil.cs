/*
 * Static helpers for the updater. They register a per-user startup command, launch an executable
 * hidden through ShellExecuteEx with an optional wait, look up the processes holding a file, retry
 * actions that throw IOException, pipe a command line into a hidden cmd.exe and read a Windows
 * service's state. The helpers share no state. RegisterStartupProgram and ExecuteCommandSync log
 * failures through MTXTrace under "BIUpdate" and return normally. WhoIsLocking falls back to a
 * second lookup. Retry, StartServiceCmd and IsServiceRunning let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using IXRIRIA.ZENRELIO.BIUpdate.Util;
using System.Security.Cryptography;
using System.Threading;
using System.ServiceProcess;
using Microsoft.Win32;

namespace IXRIRIA.ZENRELIO.BIUpdate.Common
{
    public static class InstallUtil
    {
        /// <summary>
        /// Inside this class this parameterless void delegate hides System.Action, so Retry takes
        /// InstallUtil.Action.
        /// </summary>
        public delegate void Action();
        public static void RegisterStartupProgram(string name, string cmd)
        {
            try
            {
                string runKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
                // The Run key is opened writable under HKEY_CURRENT_USER, so the command applies
                // only to the current user. An existing value with the same name is overwritten.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(runKey, true); // HKEY_CURRENT_USER
                if (key == null)
                    key = Registry.CurrentUser.CreateSubKey(runKey);
                key.SetValue(name, cmd);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        public static void ExecuteCommandSync(string path, string exe, string cmd, string wait)
        {
            try
            {
                ProcessStartInfo procStartInfo = new ProcessStartInfo();
                string file = "";
                // For RegAsm.exe the path argument is a file path and is cut to its folder before
                // the exe name is joined. For example, "C:\x\a.dll" becomes "C:\x\RegAsm.exe". For
                // every other exe the path is taken as the folder.
                if (exe == "RegAsm.exe")
                {
                    path = Path.GetDirectoryName(path);
                }
                if (!string.IsNullOrEmpty(path))
                {
                    procStartInfo.WorkingDirectory = path;
                    string fullPath = Path.Combine(path, exe);
                    file = fullPath;
                }
                else
                {
                    file = exe;
                }
                // The working directory is recomputed from the final file, so an empty path leaves
                // lpDirectory as the folder part of exe itself.
                path = Path.GetDirectoryName(file);

                Win32API.SHELLEXECUTEINFO pInfo = new Win32API.SHELLEXECUTEINFO();
                pInfo.cbSize = Marshal.SizeOf(pInfo);
                pInfo.lpParameters = cmd;
                pInfo.lpDirectory = path;
                pInfo.lpVerb = "open";
                pInfo.lpFile = file;
                pInfo.nShow = Win32API.SW_HIDE;
                // SEE_MASK_NOCLOSEPROCESS makes ShellExecuteEx return the process handle in
                // hProcess, and the wait below needs that handle.
                pInfo.fMask = Win32API.SEE_MASK_NOCLOSEPROCESS;

                if (!Win32API.ShellExecuteEx(ref pInfo))
                {
                    MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, string.Format("ShellExecuteEx failed for {0}", file));
                    return;
                }

                // Any wait value other than "no" (case-insensitive), including null, blocks until
                // the launched process exits, with no timeout.
                if (string.Compare(wait, "no", true) != 0)
                    Win32API.WaitForSingleObject(pInfo.hProcess, Win32API.INFINITE);
            }
            catch (ThreadStartException tsex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, tsex.ToString());
            }
            catch (ThreadAbortException taex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, taex.ToString());
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
        public static List<Process> WhoIsLocking(string path)
        {
            List<Process> result = new List<Process>();

            try
            {
                result = FileUtil.WhoIsLocking(path);
            }
            catch
            {
                // If the first lookup throws, the second method is used. An exception from the
                // second method propagates to the caller.
                result = FileUtil.getFileProcesses(path);
            }
            return result;
        }

        static void RetryAction(Action fileAction, int iteration, int maxTryCount, int delay)
        {
            try
            {
                fileAction();
            }
            catch (System.IO.IOException ex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, string.Format("RetryAction exception {0}", ex.ToString()));
                // iteration counts attempts starting at 1, so tryCount is the total number of
                // attempts. For example, Retry(a, 3, 500) runs a, sleeps 500 ms, runs it again,
                // sleeps, runs it a third time, and then rethrows. Only IOException is retried,
                // and each retry adds a recursion level.
                if (iteration < maxTryCount)
                {
                    Thread.Sleep(delay);
                    RetryAction(fileAction, ++iteration, maxTryCount, delay);
                }
                else
                {
                    throw;
                }
            }
        }

        public static void Retry(Action fileAction, int tryCount, int delay = 1000)
        {
            RetryAction(fileAction, 1, tryCount, delay);
        }

        public static void StartServiceCmd(string cmdMsg)
        {
            try
            {
                ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo("cmd.exe");
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.CreateNoWindow = true;
                startInfo.Verb = "runas";
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardInput = true;
                startInfo.RedirectStandardError = true;
                Process p = new Process();
                p.StartInfo = startInfo;
                p.Start();
                // Closing standard input after the single command line lets cmd.exe finish once
                // that command has run. Close then releases the Process object without waiting for
                // the process or ending it.
                p.StandardInput.Write(cmdMsg + Environment.NewLine);
                p.StandardInput.Close();
                p.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static Boolean IsServiceRunning(string service_name)
        {
            Boolean running = false;
            ServiceController sc = new ServiceController(service_name);
            // A service in StartPending also counts as running. Every other state, such as Paused
            // or StopPending, returns false.
            if ((sc.Status.Equals(ServiceControllerStatus.Running)) ||
                (sc.Status.Equals(ServiceControllerStatus.StartPending)))
            {
                running = true;
            }
            return running;
        }
    }
}
