using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    /// <summary>
    /// Mouse hook that forwards wheel scrolling to the view model as a step of +1 or -1.
    /// </summary>
    public class MouseHook
    {
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }
            public POINT(Point pt)
                : this(pt.X, pt.Y)
            {
            }

            public static implicit operator Point(POINT p)
            {
                return new Point(p.X, p.Y);
            }

            public static implicit operator POINT(Point p)
            {
                return new POINT(p.X, p.Y);
            }
        }

        /// <summary>
        /// Field order and 32-bit widths must match the native structure, or the marshaled fields
        /// are read at the wrong offsets.
        /// </summary>
        private struct MSLLHOOKSTRUCT
        {
            public POINT pt;
            public uint mouseData;
            public uint flags;
            public uint time;
            public UIntPtr dwExtraInfo;
        }

        /// <summary>
        /// Structure passed to a thread-level mouse hook; mouseData follows the base fields.
        /// </summary>
        private struct MOUSEHOOKSTRUCTEX
        {
            public POINT pt;
            public IntPtr hwnd;
            public uint wHitTestCode;
            public UIntPtr dwExtraInfo;
            public uint mouseData;
        }

        private static MouseDataArgs GetMouseDataArgs(MSLLHOOKSTRUCT mdata)
        {
            var args = new MouseDataArgs();
            args.x = mdata.pt.X;
            args.y = mdata.pt.Y;
            args.mouseData = mdata.mouseData;
            args.flags = mdata.flags;
            args.time = mdata.time;
            // The high word of mouseData is a signed delta; one notch up gives 0x00780000, so 120
            // and therefore +1, and one notch down gives 0xFF880000, so -120 and therefore -1.
            var delta = unchecked((short)(((uint)mdata.mouseData) >> 16));
            if (0 < delta) args.delta = 1;
            else args.delta = -1;
            return args;
        }

        // ReSharper disable InconsistentNaming
        private static HookBase.HookProc _proc = HookCallback;
        private static IntPtr _hookID = IntPtr.Zero;
        private static AddinModule _module = null;


        public static event EventHandler<HookEventArgs> OnHookEvent;
        // ReSharper restore InconsistentNaming

        public MouseHook(AddinModule module, HookBase.HookType hookType)
        {
            _hookID = SetHook(_proc, hookType);
            _module = module;
        }

        public void Dispose()
        {
            HookBase.UnhookWindowsHookEx(_hookID);
        }

        private static IntPtr SetHook(HookBase.HookProc proc, HookBase.HookType hookType)
        {
            IntPtr result = IntPtr.Zero;
            try
            {
                using (var curProcess = Process.GetCurrentProcess())
                using (var curModule = curProcess.MainModule)
                {
// ReSharper disable AssignNullToNotNullAttribute
                    result = HookBase.SetWindowsHookEx((int) hookType, proc,
                        HookBase.GetModuleHandle(curModule.ModuleName), (uint)AppDomain.GetCurrentThreadId());
// ReSharper restore AssignNullToNotNullAttribute
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }
            return result;
        }

        public static void RaiseHookEvent(HookEventArgs args)
        {
            if (OnHookEvent != null)
            {
                OnHookEvent(null, args);
            }
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                HookEventArgs args = null;
                args = new HookEventArgs();
                args.message = nCode;
                args.wparam = (int) wParam;
                // lparam keeps the whole pointer, and the structure is read through it.
                args.lparam = (long) lParam;

                // Only zero and positive codes are handled here; negative codes go straight to the
                // next hook.
                if (0 <= nCode)
                {
                    if(args.wparam == WinAPI.WM_MOUSEWHEEL)
                    {
                        // A failure in the view-model callback is caught here, so the wheel
                        // message is still passed on.
                        try
                        {
                            var hookStruct = (MOUSEHOOKSTRUCTEX)Marshal.PtrToStructure(lParam, typeof(MOUSEHOOKSTRUCTEX));
                            var structure = new MSLLHOOKSTRUCT { pt = hookStruct.pt, mouseData = hookStruct.mouseData, dwExtraInfo = hookStruct.dwExtraInfo };
                            _module.ViewModel.RaiseCallbackFunction("OnMouseWheel", GetMouseDataArgs(structure));
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.INFORMATION, string.Format("{0} {1}", args.lparam, structure.mouseData));
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ToString());
            }

            // Wheel messages are never swallowed; the host still scrolls normally.
            return HookBase.CallNextHookEx(_hookID, nCode, wParam, lParam);
        }
    }
}
