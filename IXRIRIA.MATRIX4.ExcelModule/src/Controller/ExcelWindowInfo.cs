/*
 * Embeds parts of a running Excel window into a host window and can later put them back. The
 * constructor records the Excel main window's child handles by window class, SetParent moves the
 * chosen children into the host and hides the main window, and Detach returns them to the desk
 * window. FindPivotFieldListWindow searches the EXCEL2 windows gathered by the constructor for a
 * command bar whose text matches a caption. Version decides through hwndAttached which window is
 * moved, so it must be set before SetParent or Detach is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IXRIRIA.MATRIX4.ExcelModule.Util;

namespace IXRIRIA.MATRIX4.ExcelModule.Controller {
    /// <summary>
    /// Excel窗体相关信息类(核心)
    /// </summary>
    public class ExcelWindowInfo {
        private IntPtr _hwndHost;
        public IntPtr hwndHost {
            get { return this._hwndHost; }
            set { this._hwndHost = value; }
        }

        private IntPtr _hWndXL;
        public IntPtr hWndXL {
            get { return _hWndXL; }
            set { _hWndXL = value; }
        }

        private IntPtr _hwndDesk;
        public IntPtr hwndDesk {
            get { return _hwndDesk; }
            set { _hwndDesk = value; }
        }

        private IntPtr _hwndRibbon;
        public IntPtr hwndRibbon {
            get { return _hwndRibbon; }
            set { _hwndRibbon = value; }
        }

        private IntPtr _hwndBook;
        public IntPtr hwndBook {
            get { return _hwndBook; }
            set { _hwndBook = value; }
        }

        private IntPtr _hwndXL6;
        public IntPtr hwndXL6 {
            get { return _hwndXL6; }
            set { _hwndXL6 = value; }
        }

        private IntPtr _hwndXLG;
        public IntPtr hwndXLG {
            get { return _hwndXLG; }
            set { _hwndXLG = value; }
        }

        private IntPtr _hwndFormla;
        public IntPtr hwndFormla {
            get { return _hwndFormla; }
            set { _hwndFormla = value; }
        }

        /// <summary>
        /// Filled by the constructor with every EXCEL2 child of the main window, in enumeration
        /// order; an empty list means none was found.
        /// </summary>
        private List<IntPtr> _hwndXL2;
        public List<IntPtr> hwndXL2 {
            get { return _hwndXL2; }
            set { _hwndXL2 = value; }
        }

        private IntPtr _hwndPivotFieldlist;
        public IntPtr hwndPivotFieldlist {
            get { return _hwndPivotFieldlist; }
            set { _hwndPivotFieldlist = value; }
        }

        private IntPtr _hwndPivotHost;
        public IntPtr hwndPivotHost {
            get { return _hwndPivotHost; }
            set { _hwndPivotHost = value; }
        }

        private int version;
        public int Version {
            get { return version; }
            set { version = value; }
        }

        private bool isShowPivotFieldList;
        public bool IsShowPivotFieldList {
            get { return isShowPivotFieldList; }
            set { isShowPivotFieldList = value; }
        }

        /// <summary>
        /// Picks the window that SetParent and Detach move: Version 14 gives the main window
        /// hWndXL, while 15 or 16 gives hwndBook.
        /// </summary>
        public IntPtr hwndAttached {
            get {
                IntPtr ret = hWndXL;
                // Excel2013     EXCEL7
                if (15 <= Version) { ret = hwndBook; }
                return ret;
            }
        }

        public ExcelWindowInfo(IntPtr hwndXLMain, IntPtr hwndHost, int version) {
            this.hWndXL = hwndXLMain;

            this.hwndDesk = WinAPI.FindWindowEx(hWndXL, IntPtr.Zero, "XLDESK", null);
            // These four searches look under hwndDesk, not the main window.
            this.hwndBook = WinAPI.FindWindowEx(hwndDesk, IntPtr.Zero, "EXCEL7", null);
            this.hwndXL6 = WinAPI.FindWindowEx(hwndDesk, IntPtr.Zero, "EXCEL6", null);
            this.hwndXLG = WinAPI.FindWindowEx(hwndDesk, IntPtr.Zero, "EXCEL@", null);
            this.hwndFormla = WinAPI.FindWindowEx(hwndDesk, IntPtr.Zero, "EXCEL<", null);

            this.hwndXL2 = new List<IntPtr>();
            IntPtr hwndPrev = IntPtr.Zero;
            // FindWindowEx resumes after hwndPrev on each call, so the loop visits each EXCEL2
            // child once and stops when the search returns IntPtr.Zero.
            while (true) {
                hwndPrev = WinAPI.FindWindowEx(hWndXL, hwndPrev, "EXCEL2", null);
                if (hwndPrev == IntPtr.Zero) { break; }
                hwndXL2.Add(hwndPrev);
            }


            // Version is stored last, and the constructor does not read hwndAttached, so the order
            // here does not affect the search results.
            this.hwndHost = hwndHost;
            this.Version = version;
        }

        public void SetParent() {
            try {
                // Each child is moved only if its handle was found, so windows missing from this
                // Excel instance are skipped.
                if (hwndAttached != IntPtr.Zero) { WinAPI.SetParent(hwndAttached, hwndHost); }
                if (hwndXL6 != IntPtr.Zero) { WinAPI.SetParent(hwndXL6, hwndHost); }
                if (hwndFormla != IntPtr.Zero) { WinAPI.SetParent(hwndFormla, hwndHost); }

                // Setting GWL_HWNDPARENT to 0 clears the main window's owner before it is moved
                // and hidden.
                WinAPI.SetWindowLong(hWndXL, WinAPI.GWL_HWNDPARENT, 0u);
                // SWP_NOSIZE makes the 800 by 800 size ignored, so only the position changes to
                // -1000,-1000 and the window keeps its size.
                WinAPI.SetWindowPos(hWndXL, IntPtr.Zero, -1000, -1000, 800, 800, WinAPI.SetWindowPosFlags.SWP_NOSIZE | WinAPI.SetWindowPosFlags.SWP_NOZORDER);
                WinAPI.ShowWindow(hWndXL, WinAPI.WindowShowStyle.Hide);

                // WS_CLIPSIBLINGS
                WinAPI.SetWindowLong(hWndXL, WinAPI.GWL_STYLE, 0x04000000u);
                // WS_EX_NOACTIVATE | WS_EX_TOOLWINDOW
                WinAPI.SetWindowLong(hWndXL, WinAPI.GWL_EXSTYLE, 0x08000080u);
            } catch (Exception ex) {
                // Errors are logged but not rethrown, so a failure partway through leaves some
                // windows already moved.
                MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        public void Detach(bool show = false) {

            try {
                // Unlike the other handles, hwndAttached is passed without a zero check.
                WinAPI.SetParent(hwndAttached, hwndDesk);
                if (hwndFormla != IntPtr.Zero) { WinAPI.SetParent(hwndFormla, hwndDesk); }
                if (hwndXL6 != IntPtr.Zero) { WinAPI.SetParent(hwndXL6, hwndDesk); }
                if (hwndXL6 != IntPtr.Zero) { WinAPI.SetParent(hwndDesk, hWndXL); }

                // With the default show = false, Excel stays hidden after detaching; with true it
                // is shown without taking activation.
                if (show) WinAPI.ShowWindow(hWndXL, WinAPI.WindowShowStyle.ShowNoActivate);
                else WinAPI.ShowWindow(hWndXL, WinAPI.WindowShowStyle.Hide);
            } catch (Exception ex) {
                MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        /// <summary>
        /// Only the first MsoCommandBar child of each EXCEL2 window is checked; if no text matches,
        /// hwndPivotHost and hwndPivotFieldlist keep their previous values.
        /// </summary>
        public void FindPivotFieldListWindow(string caption) {
            try {
                foreach (IntPtr chwnd in hwndXL2) {
                    IntPtr hwndCmdBar = WinAPI.FindWindowEx(chwnd, IntPtr.Zero, "MsoCommandBar", null);
                    int length = WinAPI.GetWindowTextLength(hwndCmdBar);
                    // The buffer gets one extra character so that the full text, of length
                    // characters, fits with the terminating null.
                    System.Text.StringBuilder className = new System.Text.StringBuilder(length + 1);
                    WinAPI.GetWindowText(hwndCmdBar, className, className.Capacity);
                    MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.DBG, string.Format("XL2 Class : {0:X} {1}\n", hwndCmdBar, className.ToString()));
                    // A CompareTo result of 0 counts as a match; the first match wins and its
                    // whole EXCEL2 window is moved into the host.
                    if (className.ToString().CompareTo(caption) == 0) {
                        hwndPivotHost = chwnd;
                        hwndPivotFieldlist = hwndCmdBar;
                        WinAPI.SetParent(hwndPivotHost, hwndHost);
                        break;
                    }
                }
            } catch (Exception ex) {
                MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
    }
}
