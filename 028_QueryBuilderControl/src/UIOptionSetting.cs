/*
 * A settings panel that edits the SQL-generation options of the document held by an assigned
 * DiagramControl. ReadDocument copies the document's syntax, column alias, schema, quotation,
 * auto-link and alias-length values into the controls. Each control's change handler writes its
 * value straight back into the document and raises OnChangeSetting. UserQueryOption carries the
 * same options outside the control and turns them into, and back from, a comma-separated key=value
 * string. SetUserQueryOption and GetUserQueryOption move options between that object and the
 * document. DiagramControl must be assigned before handlers or ReadDocument do anything, and
 * ReadDocument also reads Setting.
 */
using System;
using System.Windows.Forms;
using QueryBuilder.Diagram.Core;
using IXRIRIA.ZENRELIO.Core;

namespace QueryBuilderControl
{
    public partial class UIOptionSetting : UserControl
    {
        /// <summary>
        /// Target whose Document every handler edits; while it is null, every change handler does
        /// nothing.
        /// </summary>
        DiagramControl mDiagramControl = null;

        

        /// <summary>
        /// Guard so the localization step runs only once even if Load is raised again.
        /// </summary>
        bool mLoaded = false;
            

        public UIOptionSetting()
        {
            InitializeComponent();
            // Captions are localized on Load rather than here, so the constructor only builds the
            // designer layout.
            this.Load += UIOptionSetting_Load;
        }
        //===================================================================
        // Member Methods
        //===================================================================
        private void UIOptionSetting_Load(object sender, EventArgs e)
        {
            if (mLoaded)
                return;

            mLoaded = true;

            initLocalization();
        }

        /// <summary>
        /// Replaces the designer captions with text looked up by key, passing the English caption
        /// as the second argument.
        /// </summary>
        private void initLocalization()
        {

            grpSQLType.Text = ResourceHelper.getString("SQLSyntax", "SQL Syntax");
            groupColumnAlias.Text = ResourceHelper.getString("ColumnAlias", "Column Alias");
            groupEtc.Text = ResourceHelper.getString("Etc", "Etc");
            // Etc
            chkAddSchemaName.Text =  ResourceHelper.getString("UseSchemaName", "Use schema name");
            chkUseDoubleQuoatation.Text =  ResourceHelper.getString("UseDoubleQuotation", "Use double quotation");
            chkAutoLink.Text =  ResourceHelper.getString("AUTO_CREATE_LINK", "Auto-create links");
            lblMaximumLength.Text = ResourceHelper.getString("ALIAS_MAX_LENGTH", "Maximum length of alias");
        }
        /// <summary>
        /// Connection details; ReadDocument reads its DBType to decide whether Oracle syntax can be
        /// offered.
        /// </summary>
        public ConnectionSetting Setting
        {
            get;
            set;
        }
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
        /// Pulls the document's options into the controls. Setting a control's value raises its
        /// change handler, so the value is written back to the document and OnChangeSetting fires
        /// during this call.
        /// </summary>
        public void ReadDocument()
        {
            if (mDiagramControl != null)
            {
                // Oracle syntax is selectable only for an Oracle connection; for any other
                // database the option is disabled and ANSI is forced.
                if (Setting.DBType == enDBType.Oracle)
                {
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
                    rdoOracleSentence.Enabled = false;
                    rdoANSI.Checked = true; //Base
                    // Setting Checked to true on a radio button that is already checked raises no
                    // CheckedChanged, so the handler is called directly to put ANSI into the
                    // document when it holds another syntax.
                    if (mDiagramControl.Document.SQLSyntaxType != enSQLSyntaxType.ANSI)
                        rdoANSI_CheckedChanged(rdoANSI, EventArgs.Empty);
                }

                switch (mDiagramControl.Document.ColumnAliasType)
                {
                    case enColumnAliasType.Description:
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
                chkUseDoubleQuoatation.Checked = mDiagramControl.Document.UseDoubleQuotationInSQL;
                // The control shows "enabled", while the diagram stores the opposite flag, so the
                // value is inverted.
                chkAutoLink.Checked = !DiagramControl.DisableAutoLink;
                FMaxColumnAliasLength.Value = mDiagramControl.Document.MaxColumnAliasLength;
            }
        }
        /// <summary>
        /// Copies a stored option set into the document. It does not touch the controls or raise
        /// OnChangeSetting; ReadDocument brings the controls in line afterwards. Any exception,
        /// such as no DiagramControl assigned, is swallowed, and assignments made before the
        /// failure stay in place.
        /// </summary>
        public void SetUserQueryOption(UserQueryOption opt)
        {
            try
            {
                mDiagramControl.Document.SQLSyntaxType = opt.Syntax;
                mDiagramControl.Document.UseSchemaNameInSQL = opt.UseSahemaName;
                mDiagramControl.Document.ColumnAliasType = opt.ColumnAlias;
                mDiagramControl.Document.UseDoubleQuotationInSQL = opt.UseDoubleQuotation;
                mDiagramControl.Document.UseAutoGroupInSQL = opt.UseAutoGroup;
                // A length of 0 or less, which is what a UserQueryOption gets when its string has
                // no aliaslen entry, leaves the document's current maximum unchanged.
                if (opt.MaxColumnAliasLength > 0)
                {
                    mDiagramControl.Document.MaxColumnAliasLength = opt.MaxColumnAliasLength;
                }
                DiagramControl.DisableAutoLink = !opt.EnableAutoLink;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Snapshot of the document's options. If reading fails, the result keeps the constructor
        /// defaults for every field not yet copied.
        /// </summary>
        public UserQueryOption GetUserQueryOption()
        {
            UserQueryOption result = new UserQueryOption();
            try
            {
                result.Syntax = mDiagramControl.Document.SQLSyntaxType;
                result.UseSahemaName = mDiagramControl.Document.UseSchemaNameInSQL;
                result.ColumnAlias = mDiagramControl.Document.ColumnAliasType;
                result.UseDoubleQuotation = mDiagramControl.Document.UseDoubleQuotationInSQL;
                result.UseAutoGroup = mDiagramControl.Document.UseAutoGroupInSQL;
                result.EnableAutoLink = !DiagramControl.DisableAutoLink;
                result.MaxColumnAliasLength = mDiagramControl.Document.MaxColumnAliasLength;
                return result;
            }
            catch
            {
                return result;
            }
        }
        //===================================================================
        // Events
        //===================================================================

        private void rdoANSI_CheckedChanged(object sender, EventArgs e)
        {
            // The null check in this and the other handlers lets designer-time and early events
            // pass without touching a document.
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.SQLSyntaxType = enSQLSyntaxType.ANSI;
                NofityOnChangeSetting();
            }
        }

        private void rdoOracleSentence_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.SQLSyntaxType = enSQLSyntaxType.Oracle;
                NofityOnChangeSetting();
            }
        }

        private void chkAddSchemaName_CheckStateChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.UseSchemaNameInSQL = chkAddSchemaName.Checked;
                NofityOnChangeSetting();
            }
        }

        private void chkUseDoubleQuoatation_CheckStateChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.UseDoubleQuotationInSQL = chkUseDoubleQuoatation.Checked;
                NofityOnChangeSetting();
            }
        }

        private void chkAutoLink_CheckStateChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                DiagramControl.DisableAutoLink = !chkAutoLink.Checked;
                NofityOnChangeSetting();
            }
        }

        private void rdoAliasNone_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.ColumnAliasType = enColumnAliasType.None;
                NofityOnChangeSetting();
            }
        }

        private void rdoAliasName_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.ColumnAliasType = enColumnAliasType.Name;
                NofityOnChangeSetting();
            }
        }

        private void rdoAliasDescription_CheckedChanged(object sender, EventArgs e)
        {
            if (mDiagramControl != null)
            {
                mDiagramControl.Document.ColumnAliasType = enColumnAliasType.Description;
                NofityOnChangeSetting();
            }
        }

        /// <summary>
        /// Raised after every document change made from this panel; the null check covers the case
        /// with no subscribers.
        /// </summary>
        private void NofityOnChangeSetting()
        {
            if (OnChangeSetting != null)
            {
                OnChangeSetting(this, new EventArgs());
            }
        }

        public event EventHandler<EventArgs> OnChangeSetting;

        /// <summary>
        /// The NumericUpDown value is a decimal and is cast to int for the document; exceptions
        /// from the write are swallowed.
        /// </summary>
        private void FMaxColumnAliasLength_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (mDiagramControl != null)
                {
                    mDiagramControl.Document.MaxColumnAliasLength = (int)FMaxColumnAliasLength.Value;
                    NofityOnChangeSetting();
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Plain container for the query options, serializable through getValueString and the string
    /// constructor.
    /// </summary>
    public class UserQueryOption
    {
        /// <summary>
        /// Defaults: ANSI syntax, schema names and double quotes on, description aliases, no
        /// auto-group. EnableAutoLink and MaxColumnAliasLength are not set, so they start as false
        /// and 0.
        /// </summary>
        public UserQueryOption()
        {
            Syntax = enSQLSyntaxType.ANSI;
            UseSahemaName = true;
            UseDoubleQuotation = true;
            ColumnAlias = enColumnAliasType.Description;
            UseAutoGroup = false;
        }
        /// <summary>
        /// Parses a string such as "syntax=1,useschema=0,foo=3" on top of the defaults: syntax
        /// becomes enum value 1, UseSahemaName becomes false, the unknown key foo is ignored and
        /// every other field keeps its default. Null or empty input leaves all defaults.
        /// </summary>
        public UserQueryOption(string data)
            : this()
        {
            try
            {
                if (string.IsNullOrEmpty(data))
                    return;

                // Empty entries are dropped, so "a=1,,b=0" yields two pairs.
                string[] sl = data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in sl)
                {
                    string[] kvp = s.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    // Entries without exactly one key and one value are skipped: "usequot=" splits
                    // to one part because the empty value is removed, and "a=b=c" splits to three.
                    if (kvp.Length != 2)
                        continue;

                    // Keys are matched case-sensitively, so "Syntax=1" is ignored.
                    switch (kvp[0])
                    {
                        case "syntax":
                            try
                            {
                                // A value that is not an integer throws here, and the catch keeps
                                // the previous Syntax.
                                Syntax = (enSQLSyntaxType)Convert.ToInt32(kvp[1]);
                            }
                            catch
                            {

                            }
                            break;
                        case "alias":
                            try
                            {
                                ColumnAlias = (enColumnAliasType)Convert.ToInt32(kvp[1]);
                            }
                            catch
                            {

                            }
                            break;
                        case "useschema":
                            // Only the exact text "1" means true; "0", "true" or anything else
                            // gives false.
                            UseSahemaName = "1".Equals(kvp[1]);
                            break;
                        case "usequot":
                            UseDoubleQuotation = "1".Equals(kvp[1]);
                            break;
                        case "grouped":
                            UseAutoGroup = "1".Equals(kvp[1]);
                            break;
                        case "autolink":
                            EnableAutoLink = "1".Equals(kvp[1]);
                            break;
                        case "aliaslen":
                            try
                            {
                                // A non-numeric length is ignored and the previous value, 0 by
                                // default, is kept.
                                MaxColumnAliasLength = Convert.ToInt32(kvp[1]);
                            }
                            catch (System.Exception)
                            {

                            }
                            break;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Writes all seven fields in the format the string constructor reads, with enums as
        /// integers and booleans as "1" or "0". A freshly built default object gives
        /// useschema=1,usequot=1,grouped=0,autolink=0,aliaslen=0, and parsing the output gives back
        /// the same values.
        /// </summary>
        public string getValueString()
        {
            return string.Format("syntax={0},alias={1},useschema={2},usequot={3},grouped={4},autolink={5},aliaslen={6}",
               (int)Syntax,
                (int)ColumnAlias,
                UseSahemaName ? "1" : "0",
                UseDoubleQuotation ? "1" : "0",
                UseAutoGroup ? "1" : "0",
                EnableAutoLink ? "1" : "0",
                MaxColumnAliasLength
                );


        }
        public enSQLSyntaxType Syntax
        {
            get;
            set;
        }
        public bool UseSahemaName
        {
            get;
            set;
        }
        public bool UseDoubleQuotation
        {
            get;
            set;
        }
        public bool UseAutoGroup
        {
            get;
            set;
        }
        public enColumnAliasType ColumnAlias
        {
            get;
            set;
        }
        public bool EnableAutoLink
        {
            get;
            set;
        }
        /// <summary>
        /// Zero means "not set" for SetUserQueryOption, which then keeps the document's current
        /// length.
        /// </summary>
        public int MaxColumnAliasLength
        {
            get; set;
        }
    }
}
