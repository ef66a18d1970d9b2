/*
 * A WinForms options panel that mirrors the SQL generation settings of a diagram document: syntax,
 * schema name, double quotation, column alias kind and maximum alias length, plus the auto-link
 * switch. ReadDocument copies the document's values into the controls, and each control's change
 * handler writes its value back into the document and raises OnChangeSetting. SetUserQueryOption
 * and GetUserQueryOption copy between a UserQueryOption and the document directly, bypassing the
 * controls. DiagramControl and Setting must both be assigned before ReadDocument does anything.
 */
using System;
using System.Windows.Forms;
using IXRIRIA.ZENRELIO.Core;
using QueryBuilder.Diagram.Core;

namespace QueryBuilderControl
{
    /// <summary>
    /// [공용파일][사용자쿼리관련]
    /// 사용자 쿼리에 대한 옵션 설정 컨트롤
    /// </summary>
    public partial class UIOptionSetting : UserControl
    {
        /// <summary>
        /// Null until the DiagramControl property is set; every handler checks it, so control
        /// changes made before then neither touch a document nor raise OnChangeSetting.
        /// </summary>
        DiagramControl mDiagramControl;
        /// <summary>
        /// Makes the Load handler run its work once, even if Load is raised again.
        /// </summary>
        bool mLoaded = false;

        public UIOptionSetting()
        {
            InitializeComponent();

            this.Load += new EventHandler(UIOptionSetting_Load);
        }

        void UIOptionSetting_Load(object sender, EventArgs e)
        {
            if (mLoaded)
                return;

            mLoaded = true;

            // Captions are replaced at load time, after InitializeComponent has set the designer
            // text; the double quotation group gets its own caption here instead of the designer's
            // "SQL Syntax".
            initLocalization();
        }

        void initLocalization()
        {
            grpSQLType.Text = ResourceHelper.getString("SQLSyntax", "SQL Syntax");
            groupColumnAlias.Text = ResourceHelper.getString("ColumnAlias", "Column Alias");
            groupEtc.Text = ResourceHelper.getString("Etc", "Etc");
            chkAddSchemaName.Text = ResourceHelper.getString("UseSchemaName", "Use schema name");
            groupBoxDoubleQuotation.Text = ResourceHelper.getString("UseDoubleQuotation", "Use double quotation");
            chkAutoLink.Text = ResourceHelper.getString("AUTO_CREATE_LINK", "Auto-create links");
            lblMaximumLength.Text = ResourceHelper.getString("ALIAS_MAX_LENGTH", "Maximum length of alias");
        }

        /// <summary>
        /// Read only by ReadDocument, which uses its DBType to decide whether the Oracle syntax
        /// option is offered.
        /// </summary>
        public ConnectionSetting Setting { get; set; }

        public DiagramControl DiagramControl
        {
            get
            {
                return mDiagramControl;
            }
            set
            {
                mDiagramControl = value;
            }
        }

        /// <summary>
        /// 현재 다이어그램 문서의 설정을 읽음.
        /// </summary>
        public void ReadDocument()
        {
            // Setting is dereferenced without a null check inside this block, so it must be
            // assigned whenever a diagram control is.
            if (mDiagramControl != null)
            {
                // Oracle DB 의 경우에만 Oracle 에 관한 문법을 보여준다.
                if (Setting.DBType == enDBType.Oracle)
                {
                    // A syntax value other than ANSI or Oracle leaves both radio buttons as they
                    // are.
                    switch (mDiagramControl.Document.SQLSyntaxType)
                    {
                        case enSQLSyntaxType.ANSI:
                            rdoANSI.Checked = true;
                            break;
                        case enSQLSyntaxType.Oracle:
                            rdoOracleSentence.Checked = true;
                            break;
                    }
                }
                else
                {
                    // Checking ANSI stores ANSI into the document through rdoANSI_CheckedChanged;
                    // when ANSI is already checked the handler is called here, so a document
                    // holding Oracle syntax is set to ANSI too.
                    rdoOracleSentence.Enabled = false;
                    rdoANSI.Checked = true;
                    if (mDiagramControl.Document.SQLSyntaxType != enSQLSyntaxType.ANSI)
                        rdoANSI_CheckedChanged(rdoANSI, EventArgs.Empty);
                }
               

                // Checking a radio button here raises its CheckedChanged handler, which writes the
                // value back into the document and raises OnChangeSetting; a value outside the
                // three cases leaves the buttons unchanged.
                switch (mDiagramControl.Document.ColumnAliasType)
                {
                    case enColumnAliasType.Descrition:
                        rdoAliasDescription.Checked = true;
                        break;
                    case enColumnAliasType.Name:
                        rdoAliasName.Checked = true;
                        break;
                    case enColumnAliasType.None:
                        rdoAliasNone.Checked = true;
                        break;                    
                }

                chkAddSchemaName.Checked = mDiagramControl.Document.UseSchemaNameInSQL;

                // Any value other than All or OnlyAlias, including None, selects the None button.
                if (mDiagramControl.Document.DoubleQuotationInSQLType == enDoubleQuotationType.All)
                    rbDoubleQuotationAll.Checked = true;
                else if (mDiagramControl.Document.DoubleQuotationInSQLType == enDoubleQuotationType.OnlyAlias)
                    rbDoubleQuotationOnlyAlias.Checked = true;
                else
                    rbDoubleQuotationNone.Checked = true;

                chkAutoLink.Checked = !DiagramControl.DisableAutoLink;
                // NumericUpDown accepts only values within its Minimum and Maximum, which the
                // designer leaves at the defaults of 0 and 100.
                FMaxColumnAliasLength.Value = mDiagramControl.Document.MaxColumnAliasLength;
            }
        }

        /// <summary>
        /// Writes an option set straight into the document; the controls are not updated and
        /// OnChangeSetting is not raised, so ReadDocument is what brings the panel in line
        /// afterwards.
        /// </summary>
        public void SetUserQueryOption(UserQueryOption opt)
        {
            try
            {
                mDiagramControl.Document.SQLSyntaxType = opt.Syntax;
                mDiagramControl.Document.UseSchemaNameInSQL = opt.UseSahemaName;
                mDiagramControl.Document.ColumnAliasType = opt.ColumnAlias;
                mDiagramControl.Document.DoubleQuotationInSQLType = opt.DoubleQuotationType;
                // UseAutoGroupInSQL has no control on this panel, so it changes only through this
                // method.
                mDiagramControl.Document.UseAutoGroupInSQL = opt.UseAutoGroup;

                // A length of zero or less keeps the document's current maximum; for example, 0
                // leaves an existing 30 in place.
                if (opt.MaxColumnAliasLength > 0)
                {
                    mDiagramControl.Document.MaxColumnAliasLength = opt.MaxColumnAliasLength;
                }

                // Any exception, such as a null diagram control, is swallowed, and assignments
                // made before the failure stay in effect.
                DiagramControl.DisableAutoLink = !opt.EnableAutoLink;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a fresh UserQueryOption from the document; when the diagram control is null or a
        /// read fails, the option comes back with only the fields filled before the failure, or
        /// with its defaults.
        /// </summary>
        public UserQueryOption GetUserQueryOption()
        {
            UserQueryOption tmpOption = new UserQueryOption();

            try
            {
                tmpOption.Syntax = mDiagramControl.Document.SQLSyntaxType;
                tmpOption.UseSahemaName = mDiagramControl.Document.UseSchemaNameInSQL;
                tmpOption.ColumnAlias = mDiagramControl.Document.ColumnAliasType;
                tmpOption.DoubleQuotationType = mDiagramControl.Document.DoubleQuotationInSQLType;
                tmpOption.UseAutoGroup = mDiagramControl.Document.UseAutoGroupInSQL;
                tmpOption.EnableAutoLink = !DiagramControl.DisableAutoLink;
                tmpOption.MaxColumnAliasLength = mDiagramControl.Document.MaxColumnAliasLength;
               
                return tmpOption;
            }
            catch
            {
                return tmpOption;
            }
        }

        /// <summary>
        /// Stores a fixed ANSI value each time the event is raised; ReadDocument also calls it
        /// directly to force ANSI into the document for databases other than Oracle.
        /// </summary>
        private void rdoANSI_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.SQLSyntaxType = enSQLSyntaxType.ANSI;
                NotifyOnChangeSetting();
            }
        }

        private void rdoOracleSentence_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.SQLSyntaxType = enSQLSyntaxType.Oracle;
                NotifyOnChangeSetting();
            }
        }

        private void chkAddSchemaName_CheckStateChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.UseSchemaNameInSQL = chkAddSchemaName.Checked;
                NotifyOnChangeSetting();
            }
        }

        /// <summary>
        /// Auto-link is kept inverted on the diagram control, so a checked box means
        /// DisableAutoLink is false.
        /// </summary>
        private void chkAutoLink_CheckStateChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                DiagramControl.DisableAutoLink = !chkAutoLink.Checked;
                NotifyOnChangeSetting();
            }
        }

        private void rdoAliasNone_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.ColumnAliasType = enColumnAliasType.None;
                NotifyOnChangeSetting();
            }
        }

        private void rdoAliasName_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.ColumnAliasType = enColumnAliasType.Name;
                NotifyOnChangeSetting();
            }
        }

        private void rdoAliasDescription_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.ColumnAliasType = enColumnAliasType.Descrition;
                NotifyOnChangeSetting();
            }
        }

        /// <summary>
        /// Called after every document write made by a control handler, with this panel as the
        /// sender, so listeners can regenerate SQL or persist the options.
        /// </summary>
        void NotifyOnChangeSetting()
        {
            if (this.OnChangeSetting != null)
            {
                this.OnChangeSetting(this, new EventArgs());
            }
        }

        public event EventHandler<EventArgs> OnChangeSetting;

        /// <summary>
        /// The spin box keeps the default of zero decimal places, so the cast to int drops nothing;
        /// any exception from the document setter is swallowed and the event is not raised.
        /// </summary>
        private void FMaxColumnAliasLength_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (mDiagramControl != null)
                {
                    mDiagramControl.Document.MaxColumnAliasLength = (int)FMaxColumnAliasLength.Value;
                    NotifyOnChangeSetting();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each double quotation handler stores its own enum value and then notifies listeners,
        /// matching the three cases ReadDocument maps back onto these buttons.
        /// </summary>
        private void rdoDQNone_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.DoubleQuotationInSQLType = enDoubleQuotationType.None;
                NotifyOnChangeSetting();
            }
        }

        private void rdoDQAll_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.DoubleQuotationInSQLType = enDoubleQuotationType.All;
                NotifyOnChangeSetting();
            }
        }

        private void rdoDQOnlyAlias_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.DoubleQuotationInSQLType = enDoubleQuotationType.OnlyAlias;
                NotifyOnChangeSetting();
            }
        }
    }
}
