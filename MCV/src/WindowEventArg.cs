/*
 * Event data for a window command: which command, a Point offset named delta, and a cache flag.
 */
using System;
using System.Windows;
using MCV.Common;

namespace MCV
{
    public class WindowEventArg : EventArgs
    {
        public Point delta;
        public bool UseCache;
        public enum enCommandType { cmdNone, cmdMinimize, cmdMaximize, cmdNormalize, cmdClose, cmdUseCache }
        public WindowEventArg.enCommandType CommandType;
    }
}
