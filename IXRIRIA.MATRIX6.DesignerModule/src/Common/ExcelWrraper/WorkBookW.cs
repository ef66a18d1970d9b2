/*
 * Wraps an Excel interop workbook so that every property read or write, and the constructor's
 * store, happens under one per-instance lock. Before each access, the wrapper gives the owning
 * Excel application a short time to report itself ready. Each accessor takes the lock, calls
 * Ready, then forwards to the wrapped workbook. The Object setter swaps the wrapped workbook under
 * the same lock. Every caller ignores Ready's result, so Ready can only delay an access and never
 * stops it.
 */
using Microsoft.Office.Interop.Excel;
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Common.ExcelWrraper
{
    /// <summary>
    /// COM 상호운용 문제로 워크북 오브젝트를 감싸줌으로써 동기화를 시킨다.
    /// </summary>
    public class WorkBookW
    {
        /// <summary>
        /// The wrapped workbook; it is read or replaced only while lockObject is held.
        /// </summary>
        private Workbook mWb;

        /// <summary>
        /// Each wrapper has its own lock, so calls through one wrapper run one at a time, but two
        /// wrappers around the same workbook do not exclude each other.
        /// </summary>
        private Object lockObject = new object();

        /// <summary>
        /// Workbook의 새로운 인스턴스
        /// </summary>
        /// <param name="wb">Microsoft.Office.Interop.Excel 네임스페이스의 Workbook 인스턴스</param>
        public WorkBookW(Workbook wb)
        {
            lock (lockObject)
            {
                this.mWb = wb;
            }
        }


        #region Workbook 클래스의 속성 및 메소드

        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public string FullName
        {
            get
            {
                lock (lockObject)
                {
                    // Waits up to about a second for Excel before touching the COM object; the
                    // result is discarded, so the read below runs even if Excel never became
                    // ready.
                    Ready();

                    return this.mWb.FullName;
                }
            }
        }

        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public string Name
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    return this.mWb.Name;
                }
            }
        }

        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public Workbook Object
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    // The raw workbook is handed out, so anything done with it afterwards runs
                    // outside this lock, as do calls on the sheets, names and application objects
                    // returned below.
                    return this.mWb;
                }

            }
            set
            {
                lock (lockObject)
                {
                    // Ready here checks the workbook being replaced, not the new value.
                    Ready();

                    this.mWb = value;
                }
            }
        }

        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public Boolean ReadOnly
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    return this.mWb.ReadOnly;
                }
            }
        }

        /// <summary>
        /// Returns false only when there is no workbook or it has no parent; otherwise it polls the
        /// parent Application's Ready flag and returns true whether or not Excel ever became ready.
        /// </summary>
        private bool Ready()
        {
            // application이 컨트롤이 불가능한 상태이면 만들기를 기다린다.
            if (mWb == null || mWb.Parent == null)
            {
                return false;
            }

            // Up to 100 polls with a 10 ms sleep between them caps the wait at roughly one second;
            // for example, if Excel reports ready on the third poll, about 20 ms are spent
            // sleeping.
            for (int i = 0; i < 100; i++)
            {
                if (!((Application)mWb.Parent).Ready)
                {
                    System.Threading.Thread.Sleep(10);
                }
                else
                {
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public Sheets Worksheets
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    return this.mWb.Worksheets;
                }
            }
        }

        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public Worksheet ActiveSheet
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    // The explicit cast throws if the active sheet is not a Worksheet.
                    return ((Worksheet)this.mWb.ActiveSheet);
                }
            }
        }


        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public Sheets Sheets
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    return this.mWb.Sheets;
                }
            }
        }


        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public Microsoft.Office.Interop.Excel.Application Application
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    return this.mWb.Application;
                }
            }
        }

        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public Microsoft.Office.Interop.Excel.Names Names
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    return this.mWb.Names;
                }
            }
        }

        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public Microsoft.Office.Interop.Excel.XlFileFormat FileFormat
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    return this.mWb.FileFormat;
                }
            }
        }

        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public Boolean Saved
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    return this.mWb.Saved;
                }
            }
            set
            {
                lock (lockObject)
                {
                    Ready();

                    // Setting Saved forwards straight to Excel's own flag on the wrapped workbook
                    // under the lock.
                    this.mWb.Saved = value;
                }
            }
        }

        /// <summary>
        /// See Microsoft.Office.Interop.Excel.Workbook
        /// </summary>
        public Boolean IsAddin
        {
            get
            {
                lock (lockObject)
                {
                    Ready();

                    return this.mWb.IsAddin;
                }
            }
        }
        #endregion
    }
}
