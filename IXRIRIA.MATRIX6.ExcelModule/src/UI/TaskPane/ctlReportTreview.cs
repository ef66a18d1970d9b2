/*
 * Shows and sizes a user control holding a report tree for a given Viewer. ShowCondition stores
 * the viewer and hides the control when it is null. Otherwise it calls SetSize, which reads the
 * active sheet size, falls back to 32 or the document's minimum height, adds 30 outside designer
 * mode, scales the result with GetDPISize and applies it as the control height. Errors are logged
 * through MTXTrace instead of being thrown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MCV;
using AddinExpress.XL;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane
{
    public partial class ctlReportTreview : UserControl
    {
        #region Field

        private bool _isvertical = false;
        private AddinModule _module;
        private Viewer _cviewer;
        #endregion

        #region Property
        public AddinModule XLModule { get; set; }
        public Viewer ControlViewer
        {
            get { return _cviewer; }
            set { _cviewer = value; }
        }

        public bool IsVertical
        {
            get
            {
                return _isvertical;
            }
            set
            {
                _isvertical = value;

                if (_isvertical)
                {
                }
                else
                {
                }
            }
        }

        #endregion

        public ctlReportTreview()
        {
            InitializeComponent();
        }

        public void ShowCondition(Viewer cviewer)
        {
            try
            {
                // _module is copied from XLModule only while it is still null, so later changes to
                // XLModule are not picked up.
                if (_module == null) _module = XLModule;
                _cviewer = cviewer;
                if (cviewer == null)
                    this.Visible = false;
                else
                {
                    this.Visible = true;
                    SetSize(_cviewer);          //사이즈 재조정
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }

        public double GetDPISize(int size)
        {
            double ret = 0;
            try
            {
                double dpi;

                dpi = ScreenInfo.GetDPBelveLia();

                ret = size * dpi;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }


            // A zero product, from size 0, a zero factor or a caught exception, comes back as -1,
            // which tells SetSize to keep its unscaled value.
            if (ret == 0) return -1;
            else return ret;
        }

        public void SetSize(Viewer cviewer)
        {
            int size = 0;

            #region 기존 사이즈 조회
            try
            {
                _cviewer = cviewer;
                // A non-positive size triggers the fallbacks below. Any exception here is
                // swallowed and size keeps its last assigned value.
                size = Convert.ToInt32(cviewer.getActiveSheetSize());

                if (size <= 0)
                {
                    if (_cviewer.IsBackSheetSelected)
                        size = 32;
                    else
                        size = Convert.ToInt32(cviewer.Document.ActiveSheet.getDocumentMinimumSize().Height);
                }
            }
            catch { }

            #endregion

            #region Excel Size 조정
            try
            {
                // Example: with the back sheet selected, size is 32, plus 30 outside designer mode
                // makes 62. A factor of 1.25 gives 77 after truncation, and a -1 from GetDPISize
                // leaves it at 62. A null _module throws here, the error is logged, and Size is
                // left unchanged.
                if (!_module.Property.IsDesignerMode) size += 30;       // +30

                int ratiosize = (int)GetDPISize(size);
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, string.Format("TPConditionView - SetSize {0} / {1}", size, ratiosize));
                if (ratiosize != -1)
                {
                    size = ratiosize;
                }

                // Width is passed as 0; only the height carries the computed value.
                this.Size = new Size(0, size);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Exception, ex.ToString());
            }
            #endregion
        }
    }
}
