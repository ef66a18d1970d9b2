using System;
using Forms = System.Windows.Forms;
using Drawing = System.Drawing;


namespace iCanvasDesigner.Component.Editor
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class GoToLine : Forms.Form
	{
		/// <summary>
		/// Requried designer variable.
		/// </summary>
		private Forms.NumericUpDown numPageNo;
		private Forms.Label lblLineNumbers;
		private Forms.Button btnOK;
		private Forms.Button btnClose;
		private System.ComponentModel.Container components = null;


		public GoToLine ()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent ();

			Load += new EventHandler (GoToLine_Load);
		}

		~GoToLine ()
		{
			this.Editor = null;
		}

		public ActiproSoftware.SyntaxEditor.SyntaxEditor Editor
		{
			get; set;
		}

		private void GoToLine_Load (object sender, EventArgs e)
		{
			if (null == this.Editor)
				return;

			this.numPageNo.Maximum = this.Editor.Document.Lines.Count;
			this.numPageNo.Value = 1;
			this.numPageNo.Select (0, 1);

			this.setControls ( );

			MainWindow.SetFrmDefaultFont (this.Controls);
		}

		#region Local Method
		private void setControls ( )
		{
			this.Text = iCANVAS.Localization.LocalizationHelper.getString ("TIT_GO_TO_LINE", "Go To Line");
			this.lblLineNumbers.Text = String.Format ( iCANVAS.Localization.LocalizationHelper.getString ("LBL_LINE_NUMBER", "Line number  (1 - {0:N0}) :"), this.Editor.Document.Lines.Count);
			this.btnOK.Text = iCANVAS.Localization.LocalizationHelper.getString ("OK", "OK");
			this.btnClose.Text = iCANVAS.Localization.LocalizationHelper.getString ("CLOSE", "Close");
		}
		#endregion

		#region Event Handler
		private void btnOK_Click (object sender, EventArgs e)
		{
			if (null == this.Editor)
				return;

			int line = Convert.ToInt32 (this.numPageNo.Value);
			if (1 > line || this.Editor.Document.Lines.Count < line)
			{
				this.numPageNo.Value = 1;
			}
			else
			{
				this.Editor.SelectedView.GoToLine (line - 1);
				this.Close ();
			}
		}

		private void btnClose_Click (object sender, EventArgs e)
		{
			this.Close ();
		}

		private void numPageNo_KeyDown (object sender, Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Forms.Keys.Enter)
			{
				this.btnOK_Click (null, null);
			}
		}
		#endregion


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (GoToLine));
			this.numPageNo = new Forms.NumericUpDown ();
			this.lblLineNumbers = new Forms.Label ();
			this.btnOK = new Forms.Button ();
			this.btnClose = new Forms.Button ();
			((System.ComponentModel.ISupportInitialize)(this.numPageNo)).BeginInit ();
			this.SuspendLayout ();
			// 
			// numPageNo
			// 
			this.numPageNo.BorderStyle = Forms.BorderStyle.FixedSingle;
			this.numPageNo.Location = new Drawing.Point (16, 34);
			this.numPageNo.Name = "numPageNo";
			this.numPageNo.Size = new Drawing.Size (165, 21);
			this.numPageNo.TabIndex = 0;
			this.numPageNo.KeyDown += new Forms.KeyEventHandler (this.numPageNo_KeyDown);
			// 
			// lblLineNumbers
			// 
			this.lblLineNumbers.AutoSize = true;
			this.lblLineNumbers.Location = new Drawing.Point (12, 9);
			this.lblLineNumbers.Name = "lblLineNumbers";
			this.lblLineNumbers.Size = new Drawing.Size (124, 12);
			this.lblLineNumbers.TabIndex = 1;
			this.lblLineNumbers.Text = "Line number  (1 - 1):";
			// 
			// btnOK
			// 
			this.btnOK.Location = new Drawing.Point (42, 71);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Drawing.Size (75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler (this.btnOK_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new Drawing.Point (139, 71);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Drawing.Size (75, 23);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler (this.btnClose_Click);
			// 
			// GoToLine
			// 
			this.AutoScaleDimensions = new Drawing.SizeF (7F, 12F);
			this.AutoScaleMode = Forms.AutoScaleMode.Font;
			this.ClientSize = new Drawing.Size (226, 106);
			this.Controls.Add (this.btnClose);
			this.Controls.Add (this.btnOK);
			this.Controls.Add (this.lblLineNumbers);
			this.Controls.Add (this.numPageNo);
			this.FormBorderStyle = Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject ("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new Drawing.Size (242, 144);
			this.MinimizeBox = false;
			this.MinimumSize = new Drawing.Size (242, 144);
			this.Name = "GoToLine";
			this.SizeGripStyle = Forms.SizeGripStyle.Hide;
			this.Text = "Go To Line";
			((System.ComponentModel.ISupportInitialize)(this.numPageNo)).EndInit ();
			this.ResumeLayout (false);
			this.PerformLayout ();

		}
		#endregion
	}
}
