using System;
using System.Collections.Generic;

using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.QueryEditor.Interfaces;

using IXRIRIA.ZENRELIO.Core;

using IXRIRIA.WPF.Common;
using IXRIRIA.WPF.Common.Models;

using ActiproSoftware.SyntaxEditor;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// State of one editor tab. Every string starts empty rather than null, and the three
    /// collections start as empty instances, so a fresh model can be read without null checks until
    /// a setter assigns null. The collection setters replace the instance, so anything still
    /// holding the old list or dictionary keeps working on that one. VarList uses the default
    /// string comparer, so variable names that differ only in case are separate keys.
    /// </summary>
    public class QueryEditorTabItemModel : IMenuModel, IModel
    {
        /// <summary>
        /// Menu Header Text.
        /// </summary>
        private string strMenuHeaderText = string.Empty;

        /// <summary>
        /// Menu Header Text.
        /// </summary>
        public string MenuHeaderText { get { return this.strMenuHeaderText; } set { this.strMenuHeaderText = value; } }

        /// <summary>
        /// DBMS OID.
        /// </summary>
        private string strDBMSOID = string.Empty;

        /// <summary>
        /// DBMS OID.
        /// </summary>
        public string DBMSOID { get { return this.strDBMSOID; } set { this.strDBMSOID = value; } }

        /// <summary>
        /// DBMS SID.
        /// </summary>
        private string strDBMSSID = string.Empty;

        /// <summary>
        /// DBMS SID.
        /// </summary>
        public string DBMSSID { get { return this.strDBMSSID; } set { this.strDBMSSID = value; } }

        /// <summary>
        /// DBMS Code.
        /// </summary>
        private string strDBMSCode = string.Empty;

        /// <summary>
        /// DBMS Code.
        /// </summary>
        public string DBMSCode { get { return this.strDBMSCode; } set { this.strDBMSCode = value; } }

        /// <summary>
        /// DBMS Name.
        /// </summary>
        private string strDBMSName = string.Empty;

        /// <summary>
        /// DBMS Name.
        /// </summary>
        public string DBMSName { get { return this.strDBMSName; } set { this.strDBMSName = value; } }

        /// <summary>
        /// Data Source Code.
        /// </summary>
        private string strDataSourceCode = string.Empty;

        /// <summary>
        /// Data Source Code.
        /// </summary>
        public string DataSourceCode { get { return this.strDataSourceCode; } set { this.strDataSourceCode = value; } }

        /// <summary>
        /// DB Type.
        /// </summary>
        private enDBType dbType = enDBType.Default;

        /// <summary>
        /// DB Type.
        /// </summary>
        public enDBType DBType { get { return this.dbType; } set { this.dbType = value; } }

        /// <summary>
        /// Selected Schema Name.
        /// </summary>
        private string strSelectedSchemaName = string.Empty;

        /// <summary>
        /// Selected Schema Name.
        /// </summary>
        public string SelectedSchemaName { get { return this.strSelectedSchemaName; } set { this.strSelectedSchemaName = value; } }

        /// <summary>
        /// Status.
        /// </summary>
        private QueryStatus status = QueryStatus.Ready;

        /// <summary>
        /// Status.
        /// </summary>
        public QueryStatus Status { get { return this.status; } set { this.status = value; } }

        /// <summary>
        /// Complete Table List.
        /// </summary>
        private List<IntelliPromptMemberListItem> tableList = new List<IntelliPromptMemberListItem>();

        /// <summary>
        /// Complete Table List.
        /// </summary>
        public List<IntelliPromptMemberListItem> TableList { get { return this.tableList; } set { this.tableList = value; } }

        /// <summary>
        /// Variables List.
        /// </summary>
        private Dictionary<string, Variable> varList = new Dictionary<string, Variable>();

        /// <summary>
        /// Variables List.
        /// </summary>
        public Dictionary<string, Variable> VarList { get { return this.varList; } set { this.varList = value; } }

        /// <summary>
        /// The list of all columns.
        /// </summary>
        private List<Column> colList = new List<Column>();

        /// <summary>
        /// The list of all columns.
        /// </summary>
        public List<Column> ColList { get { return this.colList; } set { this.colList = value; } }

        /// <summary>
        /// Query.
        /// </summary>
        private string strQuery = string.Empty;

        /// <summary>
        /// Query.
        /// </summary>
        public string Query { get { return this.strQuery; } set { this.strQuery = value; } }

        /// <summary>
        /// Leaves every field at its initializer: Status Ready, DBType enDBType.Default, strings
        /// empty.
        /// </summary>
        public QueryEditorTabItemModel() { }

        /// <summary>
        /// Only DBMSOID, DBMSCode, DBMSName and DBType are set here. DBMSSID, DataSourceCode,
        /// SelectedSchemaName and Query stay empty and Status stays Ready until assigned
        /// afterwards.
        /// </summary>
        public QueryEditorTabItemModel(string dbmsOID, string dbmsCode, string dbmsName, enDBType repoDBType, enDBType dbType)
        {
            // Arguments are stored as given, so a null argument is not replaced by the
            // empty-string default.
            this.strDBMSOID = dbmsOID;
            this.strDBMSCode = dbmsCode;
            this.strDBMSName = dbmsName;
            this.dbType = dbType;
        }
    }
}
