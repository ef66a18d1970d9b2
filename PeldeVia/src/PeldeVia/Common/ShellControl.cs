/*
 * Declares the shell32 ShellExecute entry point and keeps the parameter list string given to the
 * constructor.
 */
using System;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using IXRIRIA.Trace;

namespace PeldeVia.Common
{
    public class ShellControl
    {
        /// <summary>
        /// ShellExecute returns a value greater than 32 on success, and 32 or less on failure.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);

        public string paramList
        {
            get;
            set;
        }

        public ShellControl(string _paramList
            , string _baserul
            , string localPath)
        {
            paramList = _paramList;
        }
    }
}
