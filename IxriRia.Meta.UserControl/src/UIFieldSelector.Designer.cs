using IxriRia.Meta.UserControl;
using DevExpress.XtraTreeList;
using System.Drawing;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Innovator BI Analysis
    /// UISELECTOR
    /// </summary>
    partial class UIFieldSelector
    {
        #region Member Variable Definition
        /// <summary>
        /// 최상위 ROOT
        /// </summary>
        private const string CODE_ROOT = "*ROOT*";

        private const int IMGIDX_CALC_DIMENSION = 0;
        private const int IMGIDX_CALC_MEASURE = 1;
        private const int IMGIDX_FOLDER_CLOSE = 2;
        private const int IMGIDX_FOLDER_OPEN = 3;
        private const int IMGIDX_ITEM_DIMENSION = 4;
        private const int IMGIDX_ITEM_MEASURE = 5;
        private const int IMGIDX_ITEM_CALC = 6;

        private const int IMGIDX_ITEM_PERIOD = 11;
        private const int IMGIDX_ITEM_ATTRIBUTE = 12;
        private const int IMGIDX_ITEM_HIERARCHY_GROUP = 17;
  
        private const int IMGIDX_MOVE_TOP = 13;
        private const int IMGIDX_MOVE_UP = 14;
        private const int IMGIDX_MOVE_DOWN = 15;
        private const int IMGIDX_ITEM_COPY = 16;

        private DevExpress.XtraTreeList.TreeList FSheet;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FColumnCode;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FColumnName;

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIFieldSelector));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "DimensionC.png");
            this.imageList.Images.SetKeyName(1, "MeasureC.png");
            this.imageList.Images.SetKeyName(2, "folder.png");
            this.imageList.Images.SetKeyName(3, "folder_open.png");
            this.imageList.Images.SetKeyName(4, "Dimension.png");
            this.imageList.Images.SetKeyName(5, "Measure.png");
            this.imageList.Images.SetKeyName(6, "calculation_field.png");
            this.imageList.Images.SetKeyName(7, "addfolder.png");
            this.imageList.Images.SetKeyName(8, "addcalculation.png");
            this.imageList.Images.SetKeyName(9, "reflesh.png");
            this.imageList.Images.SetKeyName(10, "mDelete_16.png");
            this.imageList.Images.SetKeyName(11, "Period_field.png");
            this.imageList.Images.SetKeyName(12, "properties.png");
            this.imageList.Images.SetKeyName(13, "meta_btn_01.png");
            this.imageList.Images.SetKeyName(14, "meta_btn_02.png");
            this.imageList.Images.SetKeyName(15, "meta_btn_03.png");
            this.imageList.Images.SetKeyName(16, "meta_btn_04.png");
            this.imageList.Images.SetKeyName(17, "group02.png");
            // 
            // toolTipController1
            // 
            this.toolTipController1.AutoPopDelay = 3000;
            this.toolTipController1.Rounded = true;
            this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // UIFieldSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UIFieldSelector";
            this.toolTipController1.SetSuperTip(this, null);
            this.ResumeLayout(false);

        }

        #endregion

        #region ImageList
        private System.Windows.Forms.ImageList imageList;
        #endregion

        private DevExpress.Utils.ToolTipController toolTipController1;
    }
}
