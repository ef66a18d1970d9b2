using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    /// <summary>
    /// Base class for hook controllers; the default OnHookMessage returns true, which would block
    /// every message.
    /// </summary>
    public class HookController
    {
        [DllImport("user32.dll")]
        static private extern IntPtr WindowFromPoint(System.Drawing.Point p);

        public MatrixProperty Property
        {
            get { return _module.Property; }
        }

        protected AddinModule _module;

        public Microsoft.Office.Interop.Excel.Window MenuWindow { get; set; }
        public Microsoft.Office.Interop.Excel.Workbook MenuBook { get; set; }

        private const UInt32 WM_MSO = 0x0d00;
        /// <summary>
        /// wParam and lParam values of WM_MSO that switch the Office frame shadow, a system-wide
        /// setting.
        /// </summary>
        private const int WM_MSO_WPARAM_OMFRAMEENABLESHADOW = 117; //The Microsoft Office setting causing shadows around forms, menus and the like
        private const int WM_MSO_LPARAM_SHADOW_ENABLED = 1; // Causes shadow to be turned on (set as a system-wide setting).
        private const int WM_MSO_LPARAM_SHADOW_DISABLED = 0; // Causes shadow to be turned off (set as a system-wide setting).

        protected string GetClassName(IntPtr hwnd)
        {
            var Name = new StringBuilder(256);
            WinAPI.GetClassName(hwnd, Name, Name.Capacity);
            return Name.ToString();
        }

        protected static int GetWheelDeltaWParam(int wparam)
        {
            // The wheel delta is in the high word; a plain shift keeps the sign only while wparam
            // holds just 32 bits.
            return wparam >> 16;
        }

        protected static MouseDataArgs GetMouseDataArgs(MSLLHOOKSTRUCT mdata)
        {
            var args = new MouseDataArgs();
            args.x = mdata.pt.X;
            args.y = mdata.pt.Y;
            args.mouseData = mdata.mouseData;
            args.flags = mdata.flags;
            args.time = mdata.time;
            // The direction is taken from the high word of mouseData, as MouseHook does.
            if ((short)((mdata.mouseData >> 16) & 0xFFFF) < 0) args.delta = -1;
            else args.delta = 1;
            return args;
        }

        protected void DisableShadows(IntPtr hwndOfficeApp) //Turn off additional drop shadows on Office UI elements
        {
            WinAPI.SendMessage(hwndOfficeApp, WM_MSO, (IntPtr)WM_MSO_WPARAM_OMFRAMEENABLESHADOW, (IntPtr)WM_MSO_LPARAM_SHADOW_DISABLED);
        }

        protected void EnableShadows(IntPtr hwndOfficeApp) //Turn on additional drop shadows on Office UI elements
        {
            WinAPI.SendMessage(hwndOfficeApp, WM_MSO, (IntPtr)WM_MSO_WPARAM_OMFRAMEENABLESHADOW, (IntPtr)WM_MSO_LPARAM_SHADOW_ENABLED);
        }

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

        protected struct MSLLHOOKSTRUCT
        {
            public POINT pt;
            /// <summary>
            /// The long fields make this layout differ from the native structure, which uses 32-bit
            /// fields; use MouseHook's layout when marshaling.
            /// </summary>
            public long mouseData;
            public long flags;
            public long time;
            public UIntPtr dwExtraInfo;
        }

        public virtual bool OnHookMessage(HookEventArgs args)
        {
            return true;
        }

    }
}
