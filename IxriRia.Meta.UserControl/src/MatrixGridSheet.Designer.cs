namespace IxriRia.Meta.UserControl
{
    partial class MatrixGridSheet
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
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
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.GRIDMAIN = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.GRIDMAIN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // GRIDMAIN
            // 
            this.GRIDMAIN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GRIDMAIN.Location = new System.Drawing.Point(0, 0);
            this.GRIDMAIN.MainView = this.gridView1;
            this.GRIDMAIN.Name = "GRIDMAIN";
            this.GRIDMAIN.Size = new System.Drawing.Size(354, 459);
            this.GRIDMAIN.TabIndex = 1;
            this.GRIDMAIN.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.GRIDMAIN;
            this.gridView1.Name = "gridView1";
            // 
            // MatrixGridSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GRIDMAIN);
            this.Name = "MatrixGridSheet";
            this.Size = new System.Drawing.Size(354, 459);
            ((System.ComponentModel.ISupportInitialize)(this.GRIDMAIN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl GRIDMAIN;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    }
}
