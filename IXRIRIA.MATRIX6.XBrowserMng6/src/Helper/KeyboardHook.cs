using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Windows;
using System.Web;
using Newtonsoft.Json;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Helper
{
    public class KeyboardHookEventArgs : EventArgs
    {
        public KeyboardHookEventArgs()
        {
        }

        public long message { get; set; }

        public long wparam { get; set; }

        public long lparam { get; set; }

        public bool IsCancel { get; set; }
    }

    /// <summary>
    /// Process-wide low-level keyboard hook. It tracks modifier state itself and reports two
    /// combinations: Windows key with an arrow, and Alt with Space.
    /// </summary>
    public static class KeyboardHook
    {
        public delegate int keyboardHookProc(int code, int wParam, ref keyboardHookStruct lParam);

        /// <summary>
        /// Virtual-key codes for the arrow keys (37 to 40), filled in by Start.
        /// </summary>
        private static List<int> _arrows = new List<int>();
        /// <summary>
        /// Modifier flags are set on key-down and cleared on key-up, because a low-level hook sees
        /// each key separately.
        /// </summary>
        private static bool _wndKeyPressed = false;
        private static bool _shftPressed = false;
        private static bool _altPressed = false;

        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_SYSKEYUP = 0x105;

        public struct keyboardHookStruct
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int dwExtraInfo;
        }

        public static event EventHandler<HookEventArgs> OnAction;

        /// <summary>
        /// Static reference keeps the native callback delegate from being garbage collected while
        /// hooked.
        /// </summary>
        private static keyboardHookProc _proc = hookProc;        
        private static IntPtr _hookID = IntPtr.Zero;

        public static void Start()
        {
            // The arrow codes are added only on the first successful-path call, so the list does
            // not collect duplicates across calls.
            if (_hookID == IntPtr.Zero)
            {
                _arrows.Add(38);
                _arrows.Add(37);
                _arrows.Add(39);
                _arrows.Add(40);
                _hookID = SetHook(_proc);
            }
        }

        public static void stop()
        {
            HookCommon.UnhookWindowsHookEx(_hookID);

        }

        private static IntPtr SetHook(keyboardHookProc proc)
        {
            using (Process curProcess = Process.GetCurrentProcess())
            using (ProcessModule curModule = curProcess.MainModule)
            {
                return SetWindowsHookEx(WH_KEYBOARD_LL, proc, HookCommon.GetModuleHandle(curModule.ModuleName), 0);
            }
        }

        [DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
        private static extern int CallNextHookEx(IntPtr idHook, int nCode, Int32 wParam, ref keyboardHookStruct lParam);

        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx")]
        private static extern IntPtr SetWindowsHookEx(int idHook, keyboardHookProc callback, IntPtr hInstance, uint threadId);

        public static int hookProc(int code, int wParam, ref keyboardHookStruct lParam)
        {
            // Returning 1 stops the keystroke from reaching other hooks and the focused window.
            int rtn = 1;

            try
            {
                bool isCancel = false;
                int key = lParam.vkCode;
                // WM_SYSKEYDOWN is included because keys pressed while Alt is held arrive as
                // system key messages.
                if (code >= 0 && (wParam == WM_KEYDOWN || wParam == WM_SYSKEYDOWN))
                {
                    // 91 and 92 are the left and right Windows keys. 160 and 161 are the Shift
                    // keys. 164 and 165 are the Alt keys.
                    if (key == 91 || key == 92)
                        _wndKeyPressed = true;
                    if (key == 161 || key == 160)
                        _shftPressed = true;
                    if (key == 164 || key == 165)
                        _altPressed = true;

                    // Windows key plus an arrow, which the shell uses to snap or move windows.
                    if (_arrows.Contains(key) && _wndKeyPressed)
                        isCancel = true;

                    // Alt plus Space (32), which opens a window's system menu.
                    if (key == 32 && _altPressed)
                    {
                        isCancel = true;
                    }

                    // The handler is asked only for these combinations. All other keys go on to
                    // the next hook.
                    if (isCancel)
                    {
                        HookEventArgs evnt = new HookEventArgs();
                        evnt.lparam = lParam.flags;
                        evnt.wparam = wParam;
                        evnt.message = code;

                        OnAction.Invoke(null, evnt);

                        // When the handler does not cancel, the key still passes through to
                        // CallNextHookEx below.
                        if (evnt.IsCancel)
                            return rtn;
                    }
                } 
                else if (code >= 0 && (wParam == WM_KEYUP || wParam == WM_SYSKEYUP))
                {
                    if (key == 91 || key == 92)
                        _wndKeyPressed = false;
                    if (key == 161 || key == 160)
                        _shftPressed = false;
                    if (key == 164 || key == 165)
                        _altPressed = false;
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("XBrowserMng6", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.TailError, ex.ToString());
            }

            return CallNextHookEx(_hookID, code, wParam, ref lParam);
        }

    }
}
