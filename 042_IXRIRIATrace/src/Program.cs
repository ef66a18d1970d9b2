/*
 * Runs the trace window as a single instance: a named mutex decides whether this process opens the
 * main form or only tells the user another copy is running. QueueItem pairs a process id with
 * message text.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace IXRIRIA.Trace
{
    internal class QueueItem
    {
        public QueueItem(int id, string text)
        {
            PId = id;
            Message = text;
        }

        public int PId
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }
    }

    static class Program
    {
        /// <summary>
        /// 해당 애플리케이션의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool singletonAppCreated;

            // Requesting initial ownership means only the process that creates the name gets
            // singletonAppCreated true; the using block holds the mutex until the form closes.
            using (System.Threading.Mutex singletonApp = new System.Threading.Mutex(true, "PeldeVia", out singletonAppCreated))
            {
                if (singletonAppCreated)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new frmMain());
                }
                else
                {
                    Process currentProcess = Process.GetCurrentProcess();

                    // The notice appears only if another process with the same process name is
                    // found, so a copy started under a different executable name exits silently.
                    foreach (Process p in Process.GetProcessesByName(currentProcess.ProcessName))
                    {
                        if (p.Id != currentProcess.Id)
                        {
                            MessageBox.Show("Another instance of PeldeVia already running.", "PeldeVia already running"
                                , MessageBoxButtons.OK,MessageBoxIcon.Information);
                            break;
                        }
                    }
                }
            }
        }
    }
}
