/*
 * Excel task pane holding an ElementHost with no child and a two-image list loaded from resources;
 * whether it stays visible is decided after each show. The after-show handler binds the add-in
 * module and keeps the pane, calling Initialize, only when bit 32 of the module's EnableFeature is
 * set; otherwise it hides the pane. Failures are logged and leave the pane as it was.
 */
using System;

using System.Windows.Forms;
using Newtonsoft.Json;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.ZENRELIO.Core.Util;
using AddinExpress.MSO;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using System.Security.Cryptography;

using IXRIRIA.MATRIX6.ExcelModule.UI.SKI;
using Newtonsoft.Json.Linq;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Net.Sockets;
using MahApps.Metro.Controls;
using CVI = IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Helper;

using Newtonsoft.Json.Linq;
using Microsoft.WindowsAPICodePack.Dialogs;

using IXRIRIA.MATRIX6.WorkFlowCore;



using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane {
    /// <summary>
    /// 보고서 탐색 TaskPane.
    /// </summary>
    public class TPReportTreeView : AddinExpress.XL.ADXExcelTaskPane {
        #region Filed
        /// <summary>
        /// Bound on each after-show event rather than in the constructor, so it is null until the
        /// pane has first been shown.
        /// </summary>
        AddinModule _module;
        #endregion
        #region Method
        public TPReportTreeView() {
            InitializeComponent();
            
        }

        public void Initialize() {
            
        }
        #endregion
        #region 내부 이벤트
        private void TPReportTreeView_ADXAfterTaskPaneShow(object sender, AddinExpress.XL.ADXAfterTaskPaneShowEventArgs e) {
            try {
                _module = (AddinModule)this.AddinModule;
                if (_module != null) {
                    // Single-bit feature test: EnableFeature 48 gives 48 & 32 = 32, so the pane
                    // stays; 16 gives 0 and the pane is hidden. A null module skips both branches.
                    if (((_module.Property.EnableFeature & 32) > 0) == true) {
                        this.Initialize();
                    }
                    else
                        this.Visible = false;
                }
            }
            catch (Exception ex) {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion
        #region 디자이너 자동 생성 코드
        private System.Windows.Forms.Integration.ElementHost elHost;



        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created with the components container, so Dispose releases it along with that container.
        /// </summary>
        ImageList imlList;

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
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TPReportTreeView));
            this.imlList = new System.Windows.Forms.ImageList(this.components);
            this.elHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // imlList
            // 
            this.imlList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlList.ImageStream")));
            this.imlList.TransparentColor = System.Drawing.Color.Transparent;
            this.imlList.Images.SetKeyName(0, "belvelia.ico");
            this.imlList.Images.SetKeyName(1, "open_r.png");
            // 
            // elementHost
            // 
            this.elHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elHost.Location = new System.Drawing.Point(0, 0);
            this.elHost.Name = "elHost";
            this.elHost.Size = new System.Drawing.Size(397, 529);
            this.elHost.TabIndex = 2;
            this.elHost.Text = "elementHost1";
            this.elHost.Child = null;
            //
            // TPReportTreeView
            // 
            this.ClientSize = new System.Drawing.Size(397, 529);

            this.Controls.Add(this.elHost);
            this.Font = new System.Drawing.Font("맑은 고딕", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "TPReportTreeView";
            this.Text = "보고서 탐색";
            this.ADXAfterTaskPaneShow += new AddinExpress.XL.ADXAfterTaskPaneShowEventHandler(this.TPReportTreeView_ADXAfterTaskPaneShow);
            this.ResumeLayout(false);
        }
        #endregion

        #endregion

    }
}
