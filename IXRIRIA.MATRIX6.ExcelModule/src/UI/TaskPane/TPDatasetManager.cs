/*
 * Excel task pane that shows a WPF UserControl, supplied through Content, inside an ElementHost
 * that fills the pane. Setting Content replaces the host's child, while reading it always returns
 * null, so callers must keep their own reference to the control. Outside the designer the window
 * style is replaced by two clipping bits, and the before-show handler does nothing.
 */
using System.Windows.Forms;
using Newtonsoft.Json;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.ZENRELIO.Core.Util;
using AddinExpress.MSO;


namespace IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane {
    public class TPDatasetManager : AddinExpress.XL.ADXExcelTaskPane {
        public System.Windows.Controls.UserControl Content {
            get {
                return null;
            }
            set {
                elHost.Child = value;
            }
        }
        
       /// <summary>
       /// Refilled from base.CreateParams on each read.
       /// </summary>
       CreateParams fCreateParams = new CreateParams();
        //taskpane을 쉐도우로 변경한다.
        protected override CreateParams CreateParams {
            get {
                fCreateParams = base.CreateParams;

                if (!this.DesignMode) {
                    // Style is assigned, not combined: it becomes only the values of
                    // TPConditionView's WS_CLIPSIBLINGS and WS_CLIPCHILDREN, so every other base
                    // style bit, WS_CHILD included, is dropped.
                    fCreateParams.Style = 0x04000000 | 0x02000000;
                }

                return fCreateParams;
            }
        }
        #region 디자이너 자동 생성 코드
        private System.Windows.Forms.Integration.ElementHost elHost;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region Component Designer generated code
        public TPDatasetManager() {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.elHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elHost.Location = new System.Drawing.Point(0, 0);
            this.elHost.Name = "elHost";
            this.elHost.Size = new System.Drawing.Size(500, 308);
            this.elHost.TabIndex = 0;
            this.elHost.Text = "elementHost1";
            this.elHost.Child = null;
            // 
            // TPDatasetManager
            // 
            this.ClientSize = new System.Drawing.Size(500, 308);
            this.Controls.Add(this.elHost);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "TPDatasetManager";
            this.Text = "TPDatasetManager";
            this.ADXBeforeTaskPaneShow += new AddinExpress.XL.ADXBeforeTaskPaneShowEventHandler(this.TPDatasetManager_ADXBeforeTaskPaneShow);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
        #region TaskPane Event
        private void TPDatasetManager_ADXBeforeTaskPaneShow(object sender, AddinExpress.XL.ADXBeforeTaskPaneShowEventArgs e) {
        }

        #endregion
    }
}
