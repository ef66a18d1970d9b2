using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Media;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.Service.Core.Helper
{
    /// <summary>
    /// Follows the owner and host windows of the service windows: their moves, minimizing and restoring, and
    /// a new parent of a host, are posted to each service window as an enWindowMessage.
    /// </summary>
    public static class WindowMonitor
    {
        private delegate void WinEventDelegate(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWinEventHook(uint eventMin, uint eventMax, IntPtr hmodWinEventProc, WinEventDelegate lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll")]
        private static extern bool UnhookWinEvent(IntPtr hWinEventHook);

        private const uint EVENT_SYSTEM_MOVESIZESTART = 0x000A, EVENT_SYSTEM_MOVESIZEEND = 0x000B;
        private const uint EVENT_SYSTEM_MINIMIZESTART = 0x0016, EVENT_SYSTEM_MINIMIZEEND = 0x0017;
        private const uint EVENT_OBJECT_LOCATIONCHANGE = 0x800B, EVENT_OBJECT_PARENTCHANGE = 0x800F;
        private const uint WINEVENT_OUTOFCONTEXT = 0;

        private static readonly List<IMonitoringWindow> _windows = new List<IMonitoringWindow>();
        private static readonly WinEventDelegate _callback = OnWinEvent;
        private static IntPtr _hookSystem = IntPtr.Zero;
        private static IntPtr _hookObject = IntPtr.Zero;

        public static void Add(IMonitoringWindow window)
        {
            lock (_windows)
            {
                if (_windows.Contains(window)) return;
                _windows.Add(window);
                if (_hookSystem == IntPtr.Zero)
                {
                    _hookSystem = SetWinEventHook(EVENT_SYSTEM_MOVESIZESTART, EVENT_SYSTEM_MINIMIZEEND, IntPtr.Zero, _callback, 0, 0, WINEVENT_OUTOFCONTEXT);
                    _hookObject = SetWinEventHook(EVENT_OBJECT_LOCATIONCHANGE, EVENT_OBJECT_PARENTCHANGE, IntPtr.Zero, _callback, 0, 0, WINEVENT_OUTOFCONTEXT);
                }
            }
        }

        public static void Remove(IMonitoringWindow window)
        {
            lock (_windows)
            {
                _windows.Remove(window);
                if (_windows.Count == 0 && _hookSystem != IntPtr.Zero)
                {
                    UnhookWinEvent(_hookSystem);
                    UnhookWinEvent(_hookObject);
                    _hookSystem = _hookObject = IntPtr.Zero;
                }
            }
        }

        private static void OnWinEvent(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            if (idObject != 0) return;
            enWindowMessage message;
            switch (eventType)
            {
                case EVENT_SYSTEM_MOVESIZESTART: message = enWindowMessage.MoveSizeStart; break;
                case EVENT_SYSTEM_MOVESIZEEND: message = enWindowMessage.MoveSizeEnd; break;
                case EVENT_SYSTEM_MINIMIZESTART: message = enWindowMessage.Minimized; break;
                case EVENT_SYSTEM_MINIMIZEEND: message = enWindowMessage.Restored; break;
                case EVENT_OBJECT_LOCATIONCHANGE: message = enWindowMessage.LocationChange; break;
                case EVENT_OBJECT_PARENTCHANGE: message = enWindowMessage.ParentChange; break;
                default: return;
            }
            lock (_windows)
            {
                foreach (var window in _windows)
                {
                    bool isHost = hwnd == window.HWndHost;
                    if (message == enWindowMessage.ParentChange ? isHost : (isHost || hwnd == window.HWndOwner))
                        WinAPI.PostMessage(window.HWnd, (int)message, 0, 0);
                }
            }
        }

        /// <summary>
        /// The top-level owner of a window; handleType is 1 when the window has one, 0 when it is its own top-level window.
        /// </summary>
        public static int GetOwnerWindow(IntPtr hwnd, ref int handleType)
        {
            handleType = 0;
            if (hwnd == IntPtr.Zero) return 0;
            IntPtr owner = WinAPI.GetAncestor(hwnd, WinAPI.GetAncestorFlags.GetRootOwner);
            if (owner != IntPtr.Zero && owner != hwnd) handleType = 1;
            return owner.ToInt32();
        }

        /// <summary>
        /// An image of the window as the screen shows it now.
        /// </summary>
        public static ImageSource CaptureWindow(IntPtr hwnd)
        {
            var rect = new WinAPI.Win32Rect();
            WinAPI.GetWindowRect(hwnd, ref rect);
            if (rect.Width <= 0 || rect.Height <= 0) return null;
            return WinAPI.CaptureRegion(WinAPI.GetDesktopWindow(), rect.Left, rect.Top, rect.Width, rect.Height, true);
        }
    }
}
