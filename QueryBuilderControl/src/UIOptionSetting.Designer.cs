namespace QueryBuilderControl
{
    partial class UIOptionSetting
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

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkAddSchemaName = new System.Windows.Forms.CheckBox();
            this.grpSQLType = new System.Windows.Forms.GroupBox();
            this.rdoOracleSentence = new System.Windows.Forms.RadioButton();
            this.rdoANSI = new System.Windows.Forms.RadioButton();
            this.groupEtc = new System.Windows.Forms.GroupBox();
            this.chkAutoLink = new System.Windows.Forms.CheckBox();
            this.groupColumnAlias = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rdoAliasNone = new System.Windows.Forms.RadioButton();
            this.FMaxColumnAliasLength = new System.Windows.Forms.NumericUpDown();
            this.rdoAliasName = new System.Windows.Forms.RadioButton();
            this.lblMaximumLength = new System.Windows.Forms.Label();
            this.rdoAliasDescription = new System.Windows.Forms.RadioButton();
            this.groupBoxDoubleQuotation = new System.Windows.Forms.GroupBox();
            this.rbDoubleQuotationAll = new System.Windows.Forms.RadioButton();
            this.rbDoubleQuotationNone = new System.Windows.Forms.RadioButton();
            this.rbDoubleQuotationOnlyAlias = new System.Windows.Forms.RadioButton();
            this.grpSQLType.SuspendLayout();
            this.groupEtc.SuspendLayout();
            this.groupColumnAlias.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FMaxColumnAliasLength)).BeginInit();
            this.groupBoxDoubleQuotation.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkAddSchemaName
            // 
            this.chkAddSchemaName.AutoSize = true;
            this.chkAddSchemaName.Checked = true;
            this.chkAddSchemaName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAddSchemaName.Location = new System.Drawing.Point(11, 21);
            this.chkAddSchemaName.Name = "chkAddSchemaName";
            this.chkAddSchemaName.Size = new System.Drawing.Size(135, 16);
            this.chkAddSchemaName.TabIndex = 1;
            this.chkAddSchemaName.Text = "Add Schema Name";
            this.chkAddSchemaName.UseVisualStyleBackColor = true;
            this.chkAddSchemaName.CheckStateChanged += new System.EventHandler(this.chkAddSchemaName_CheckStateChanged);
            // 
            // grpSQLType
            // 
            this.grpSQLType.Controls.Add(this.rdoOracleSentence);
            this.grpSQLType.Controls.Add(this.rdoANSI);
            this.grpSQLType.Location = new System.Drawing.Point(17, 11);
            this.grpSQLType.Name = "grpSQLType";
            this.grpSQLType.Size = new System.Drawing.Size(200, 67);
            this.grpSQLType.TabIndex = 3;
            this.grpSQLType.TabStop = false;
            this.grpSQLType.Text = "SQL Syntax";
            // 
            // rdoOracleSentence
            // 
            this.rdoOracleSentence.AutoSize = true;
            this.rdoOracleSentence.Checked = true;
            this.rdoOracleSentence.Location = new System.Drawing.Point(21, 42);
            this.rdoOracleSentence.Name = "rdoOracleSentence";
            this.rdoOracleSentence.Size = new System.Drawing.Size(60, 16);
            this.rdoOracleSentence.TabIndex = 1;
            this.rdoOracleSentence.TabStop = true;
            this.rdoOracleSentence.Text = "Oracle";
            this.rdoOracleSentence.UseVisualStyleBackColor = true;
            this.rdoOracleSentence.CheckedChanged += new System.EventHandler(this.rdoOracleSentence_CheckedChanged);
            // 
            // rdoANSI
            // 
            this.rdoANSI.AutoSize = true;
            this.rdoANSI.Location = new System.Drawing.Point(21, 20);
            this.rdoANSI.Name = "rdoANSI";
            this.rdoANSI.Size = new System.Drawing.Size(51, 16);
            this.rdoANSI.TabIndex = 0;
            this.rdoANSI.Text = "ANSI";
            this.rdoANSI.UseVisualStyleBackColor = true;
            this.rdoANSI.CheckedChanged += new System.EventHandler(this.rdoANSI_CheckedChanged);
            // 
            // groupEtc
            // 
            this.groupEtc.Controls.Add(this.chkAutoLink);
            this.groupEtc.Controls.Add(this.chkAddSchemaName);
            this.groupEtc.Location = new System.Drawing.Point(233, 11);
            this.groupEtc.Name = "groupEtc";
            this.groupEtc.Size = new System.Drawing.Size(200, 165);
            this.groupEtc.TabIndex = 4;
            this.groupEtc.TabStop = false;
            this.groupEtc.Text = "Etc";
            // 
            // chkAutoLink
            // 
            this.chkAutoLink.AutoSize = true;
            this.chkAutoLink.Checked = true;
            this.chkAutoLink.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoLink.Location = new System.Drawing.Point(11, 43);
            this.chkAutoLink.Name = "chkAutoLink";
            this.chkAutoLink.Size = new System.Drawing.Size(120, 16);
            this.chkAutoLink.TabIndex = 3;
            this.chkAutoLink.Text = "Auto-create links";
            this.chkAutoLink.UseVisualStyleBackColor = true;
            this.chkAutoLink.CheckStateChanged += new System.EventHandler(this.chkAutoLink_CheckStateChanged);
            // 
            // groupColumnAlias
            // 
            this.groupColumnAlias.Controls.Add(this.label2);
            this.groupColumnAlias.Controls.Add(this.rdoAliasNone);
            this.groupColumnAlias.Controls.Add(this.FMaxColumnAliasLength);
            this.groupColumnAlias.Controls.Add(this.rdoAliasName);
            this.groupColumnAlias.Controls.Add(this.lblMaximumLength);
            this.groupColumnAlias.Controls.Add(this.rdoAliasDescription);
            this.groupColumnAlias.Location = new System.Drawing.Point(17, 197);
            this.groupColumnAlias.Name = "groupColumnAlias";
            this.groupColumnAlias.Size = new System.Drawing.Size(416, 115);
            this.groupColumnAlias.TabIndex = 6;
            this.groupColumnAlias.TabStop = false;
            this.groupColumnAlias.Text = "Column Alias";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(295, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 12);
            this.label2.TabIndex = 9;
            this.label2.Text = "(bytes)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rdoAliasNone
            // 
            this.rdoAliasNone.AutoSize = true;
            this.rdoAliasNone.Location = new System.Drawing.Point(21, 20);
            this.rdoAliasNone.Name = "rdoAliasNone";
            this.rdoAliasNone.Size = new System.Drawing.Size(53, 16);
            this.rdoAliasNone.TabIndex = 0;
            this.rdoAliasNone.Text = "None";
            this.rdoAliasNone.UseVisualStyleBackColor = true;
            this.rdoAliasNone.CheckedChanged += new System.EventHandler(this.rdoAliasNone_CheckedChanged);
            // 
            // FMaxColumnAliasLength
            // 
            this.FMaxColumnAliasLength.Location = new System.Drawing.Point(209, 39);
            this.FMaxColumnAliasLength.Name = "FMaxColumnAliasLength";
            this.FMaxColumnAliasLength.Size = new System.Drawing.Size(80, 21);
            this.FMaxColumnAliasLength.TabIndex = 7;
            this.FMaxColumnAliasLength.ValueChanged += new System.EventHandler(this.FMaxColumnAliasLength_ValueChanged);
            // 
            // rdoAliasName
            // 
            this.rdoAliasName.AutoSize = true;
            this.rdoAliasName.Location = new System.Drawing.Point(21, 42);
            this.rdoAliasName.Name = "rdoAliasName";
            this.rdoAliasName.Size = new System.Drawing.Size(57, 16);
            this.rdoAliasName.TabIndex = 1;
            this.rdoAliasName.Text = "Name";
            this.rdoAliasName.UseVisualStyleBackColor = true;
            this.rdoAliasName.CheckedChanged += new System.EventHandler(this.rdoAliasName_CheckedChanged);
            // 
            // lblMaximumLength
            // 
            this.lblMaximumLength.AutoSize = true;
            this.lblMaximumLength.Location = new System.Drawing.Point(172, 24);
            this.lblMaximumLength.Name = "lblMaximumLength";
            this.lblMaximumLength.Size = new System.Drawing.Size(100, 12);
            this.lblMaximumLength.TabIndex = 8;
            this.lblMaximumLength.Text = "Maximum length";
            this.lblMaximumLength.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rdoAliasDescription
            // 
            this.rdoAliasDescription.AutoSize = true;
            this.rdoAliasDescription.Checked = true;
            this.rdoAliasDescription.Location = new System.Drawing.Point(19, 64);
            this.rdoAliasDescription.Name = "rdoAliasDescription";
            this.rdoAliasDescription.Size = new System.Drawing.Size(86, 16);
            this.rdoAliasDescription.TabIndex = 2;
            this.rdoAliasDescription.TabStop = true;
            this.rdoAliasDescription.Text = "Description";
            this.rdoAliasDescription.UseVisualStyleBackColor = true;
            this.rdoAliasDescription.CheckedChanged += new System.EventHandler(this.rdoAliasDescription_CheckedChanged);
            // 
            // groupBoxDoubleQuotation
            // 
            this.groupBoxDoubleQuotation.Controls.Add(this.rbDoubleQuotationOnlyAlias);
            this.groupBoxDoubleQuotation.Controls.Add(this.rbDoubleQuotationAll);
            this.groupBoxDoubleQuotation.Controls.Add(this.rbDoubleQuotationNone);
            this.groupBoxDoubleQuotation.Location = new System.Drawing.Point(17, 84);
            this.groupBoxDoubleQuotation.Name = "groupBoxDoubleQuotation";
            this.groupBoxDoubleQuotation.Size = new System.Drawing.Size(200, 92);
            this.groupBoxDoubleQuotation.TabIndex = 3;
            this.groupBoxDoubleQuotation.TabStop = false;
            this.groupBoxDoubleQuotation.Text = "SQL Syntax";
            // 
            // rbDoubleQuotationAll
            // 
            this.rbDoubleQuotationAll.AutoSize = true;
            this.rbDoubleQuotationAll.Checked = true;
            this.rbDoubleQuotationAll.Location = new System.Drawing.Point(21, 42);
            this.rbDoubleQuotationAll.Name = "rbDoubleQuotationAll";
            this.rbDoubleQuotationAll.Size = new System.Drawing.Size(37, 16);
            this.rbDoubleQuotationAll.TabIndex = 1;
            this.rbDoubleQuotationAll.TabStop = true;
            this.rbDoubleQuotationAll.Text = "All";
            this.rbDoubleQuotationAll.UseVisualStyleBackColor = true;
            this.rbDoubleQuotationAll.CheckedChanged += new System.EventHandler(this.rdoDQAll_CheckedChanged);
            // 
            // rbDoubleQuotationNone
            // 
            this.rbDoubleQuotationNone.AutoSize = true;
            this.rbDoubleQuotationNone.Location = new System.Drawing.Point(21, 20);
            this.rbDoubleQuotationNone.Name = "rbDoubleQuotationNone";
            this.rbDoubleQuotationNone.Size = new System.Drawing.Size(53, 16);
            this.rbDoubleQuotationNone.TabIndex = 0;
            this.rbDoubleQuotationNone.Text = "None";
            this.rbDoubleQuotationNone.UseVisualStyleBackColor = true;
            this.rbDoubleQuotationNone.CheckedChanged += new System.EventHandler(this.rdoDQNone_CheckedChanged);
            // 
            // rbDoubleQuotationOnlyAlias
            // 
            this.rbDoubleQuotationOnlyAlias.AutoSize = true;
            this.rbDoubleQuotationOnlyAlias.Location = new System.Drawing.Point(21, 64);
            this.rbDoubleQuotationOnlyAlias.Name = "rbDoubleQuotationOnlyAlias";
            this.rbDoubleQuotationOnlyAlias.Size = new System.Drawing.Size(81, 16);
            this.rbDoubleQuotationOnlyAlias.TabIndex = 1;
            this.rbDoubleQuotationOnlyAlias.Text = "Only Alias";
            this.rbDoubleQuotationOnlyAlias.UseVisualStyleBackColor = true;
            this.rbDoubleQuotationOnlyAlias.CheckedChanged += new System.EventHandler(this.rdoDQOnlyAlias_CheckedChanged);
            // 
            // UIOptionSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupColumnAlias);
            this.Controls.Add(this.groupEtc);
            this.Controls.Add(this.groupBoxDoubleQuotation);
            this.Controls.Add(this.grpSQLType);
            this.Name = "UIOptionSetting";
            this.Size = new System.Drawing.Size(500, 418);
            this.grpSQLType.ResumeLayout(false);
            this.grpSQLType.PerformLayout();
            this.groupEtc.ResumeLayout(false);
            this.groupEtc.PerformLayout();
            this.groupColumnAlias.ResumeLayout(false);
            this.groupColumnAlias.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FMaxColumnAliasLength)).EndInit();
            this.groupBoxDoubleQuotation.ResumeLayout(false);
            this.groupBoxDoubleQuotation.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox chkAddSchemaName;
        private System.Windows.Forms.GroupBox grpSQLType;
        private System.Windows.Forms.RadioButton rdoOracleSentence;
        private System.Windows.Forms.RadioButton rdoANSI;
        private System.Windows.Forms.GroupBox groupEtc;
        private System.Windows.Forms.GroupBox groupColumnAlias;
        private System.Windows.Forms.RadioButton rdoAliasDescription;
        private System.Windows.Forms.RadioButton rdoAliasName;
        private System.Windows.Forms.RadioButton rdoAliasNone;
        private System.Windows.Forms.CheckBox chkAutoLink;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblMaximumLength;
        private System.Windows.Forms.NumericUpDown FMaxColumnAliasLength;
        private System.Windows.Forms.GroupBox groupBoxDoubleQuotation;
        private System.Windows.Forms.RadioButton rbDoubleQuotationOnlyAlias;
        private System.Windows.Forms.RadioButton rbDoubleQuotationAll;
        private System.Windows.Forms.RadioButton rbDoubleQuotationNone;
    }
}
