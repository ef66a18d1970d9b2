/*
 * Reads a permission-filtered folder tree and report listings from a repository service and hands
 * the results to dialog code through events. Connect opens one shared connection and queues the
 * first queries: all folders, server options when none are loaded yet, and the user's root
 * authorities. Every answer returns through mConnection_ExecuteCompleted, which uses the BizTag
 * job type to pick a branch that updates shared state or raises an event. AllFolderTable caches
 * the folder rows, so later folder listings and path lookups are served locally, and
 * getSubFolderRefresh swaps one level of it for fresh rows. The SQL builders share one authority
 * subquery that keeps, for each object, the highest authority number from the user's groups, the
 * user code itself and DeptPath.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using System.Windows.Forms;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

using iCANVAS.Common;

namespace iCANVAS.Dialog.Biz
{
    /// <summary>
    /// Holds one connection, the cached folder table and a path cache for a single dialog session;
    /// Dispose releases the cached table.
    /// </summary>
    public class BizObject : IDisposable
    {
        #region 이벤트

        /// <summary>
        /// Raised for RefreshFolder, Search, SubNodeRead and SubItemsRead results from the server,
        /// and also directly by getSubFolderList when it answers from the cached folder table.
        /// </summary>
        public event EventHandler<BizResultEventArgs> OnExecuteComplete;
        /// <summary>
        /// Raised after the full folder query returns, on failure too, in which case Success is
        /// false and AllFolderTable is left unchanged.
        /// </summary>
        public event EventHandler<BizResultEventArgs> OnAllTableSelected;
        /// <summary>
        /// Raised only when the authority query succeeds, after DefaultFolderAuthority and
        /// TemplateRootAuthority have been updated.
        /// </summary>
        public event EventHandler<EventArgs> OnDefaultFolderAuthorityReaded;

        #endregion

        #region 프로퍼티 

        /// <summary>
        /// Set from the "DEFAULT" row of the authority query; if that query returns no such row,
        /// the value stays as it was (0 on a new object).
        /// </summary>
        public int DefaultFolderAuthority { get; set; }
        /// <summary>
        /// Set from the "REPORT_TEMPLATE" row of the same query, with the same keep-old-value rule
        /// when the row is missing.
        /// </summary>
        public int TemplateRootAuthority { get;set; }

        /// <summary>
        /// Null until the first AllTableSelect result arrives; while it is null, getSubFolderList
        /// queries the server and getFolderPath returns "".
        /// </summary>
        public DataTable AllFolderTable { get; set; }

        #endregion

        #region 내부 변수

        /// <summary>
        /// Created lazily by the first Connect that finds a non-empty ServiceURL and reused
        /// afterwards, so the completion handler is attached only once.
        /// </summary>
        DataSourceBase mConnection = null;

        /// <summary>
        /// Maps a folder code to the path built by getFolderPath; getSubFolderRefresh replaces it
        /// with an empty map because the rows the paths came from are about to change.
        /// </summary>
        private Dictionary<string, string> mFolderPathDictionary = null;

        #endregion
        #region 생성자

        public BizObject()
        {}

        #endregion

        #region 내부함수

        /// <summary>
        /// Builds an empty table with the same column names and types so rows can be copied by
        /// ItemArray; keys, constraints and other column settings are not carried over.
        /// </summary>
        protected DataTable CloneTableSchema(DataTable table)
        {
            DataTable newTable = new DataTable();

            foreach (DataColumn column in table.Columns)
            {
                newTable.Columns.Add(column.ColumnName, column.DataType);
            }

            return newTable;
        }

        #endregion

        #region Public 함수

        /// <summary>
        /// The authority argument only shapes the first folder query; the server-options and
        /// root-authority queries do not use it, and every result is handled asynchronously by
        /// mConnection_ExecuteCompleted.
        /// </summary>
        public void Connect(enumFileAuthority autority = enumFileAuthority.readwrite)
        {
            // The connection is set up only once: later calls skip this block, reuse the open
            // connection and send the queries again.
            if (mConnection == null && !string.IsNullOrEmpty(DialogSetting.ServiceURL))
            {
                mConnection = DataSourceFactory.getConnection(DialogSetting.ServiceURL);
                mConnection.IsCanceled = false;
                mConnection.UserCode = DialogSetting.UserCode;
                mConnection.ModuleName = "i-AUD";
                mConnection.ExecuteCompleted += new EventHandler<IXRIRIA.ZENRELIO.Core.Data.RequestArgs>(mConnection_ExecuteCompleted);
                mConnection.Open(DialogSetting.ServiceURL);
            }

            // A null parent adds no PARENT_FOLDER_CODE filter, so every folder the user may see
            // comes back in one table, which then becomes AllFolderTable.
            string sql = getSubFolderListSQL(null, autority);

            mConnection.Execute("MTXRPTY", sql, new BizTag(enBizJobType.AllTableSelect), 0);

            // Once DialogSetting already holds repository options, the options table is not read
            // again; the ReadServerOptions result writes its rows into DialogSetting and raises no
            // event.
            if (!DialogSetting.HasRepositoryOptions)
            {
                mConnection.Execute("MTXRPTY", "SELECT OPTION_CODE, OPTION_VALUE FROM MTX_OPTION", new BizTag(enBizJobType.ReadServerOptions), 0);
            }

            // Reads the user's authority on the "DEFAULT" and "REPORT_TEMPLATE" objects, which
            // feeds the two authority properties.
            mConnection.Execute("MTXRPTY", getDefaultFolderAuthoritySQL(), new BizTag(enBizJobType.ReadDefaultFolderAuthority), 0);
        }

        /// <summary>
        /// Dispatches each finished request by the job type in its BizTag; results whose Tag is not
        /// a BizTag are ignored, with no event raised.
        /// </summary>
        void mConnection_ExecuteCompleted(object sender, IXRIRIA.ZENRELIO.Core.Data.RequestArgs e)
        {

            BizResultEventArgs args = new BizResultEventArgs();

            if (e.Tag is BizTag)
            {
                BizTag tag = e.Tag as BizTag;

                // Success and Message are set from the status before the switch, so every branch
                // that raises an event reports the server outcome even when it adds no data.
                if (e.Status.Code != enErrorCode.Success)
                {
                    args.Success = false;
                    args.Message = e.Status.ErrorMessage;
                }
                else
                {
                    args.Success = true;
                }

                switch (tag.JobType)
                {
                    // Replaces the whole cached table with the server result; a failed load keeps
                    // the previous table and still raises OnAllTableSelected.
                    case enBizJobType.AllTableSelect:
                        if (e.Status.Code == enErrorCode.Success)
                        {
                            // The server table is used as the cache directly, so the virtual row
                            // added below lives in that same table.
                            AllFolderTable = e.DataTable;

                            // 내문서를 폴더 목록에 가상으로 만들어져 추가한다.

                            DataRow newRow = AllFolderTable.NewRow();

                            // The virtual code is "MYDOCUMENT." followed by the user code, and its
                            // parent is "MYDOCUMENT", the code at which getFolderPath stops
                            // walking up.
                            newRow["FOLDER_CODE"] = "MYDOCUMENT." + DialogSetting.UserCode;
                            newRow["FOLDER_NAME"] = ResourceManager.getLanguage("MydocumentFolderName", "My Folder");
                            newRow["FOLDER_NAME_LANG"] = "";
                            newRow["PARENT_FOLDER_CODE"] = "MYDOCUMENT";
                            // 7 is the highest value in the authority lists used by the folder and
                            // report queries, and it is in both the 1,3,5,7 and the 2,3,6,7 sets,
                            // so this folder passes either filter.
                            newRow["AUTH_NO"] = 7;
                            newRow["OWNER_CODE"] = DialogSetting.UserCode;
                            newRow["OWNER_NAME"] = DialogSetting.UserCode;

                            AllFolderTable.Rows.Add(newRow);
                        }
                        if (OnAllTableSelected != null)
                        {
                            OnAllTableSelected(this, args);
                        }
                        break;
                    // The grouped query returns at most one row per object code, so each property
                    // is assigned at most once per result; codes other than the two are skipped.
                    case enBizJobType.ReadDefaultFolderAuthority:
                        if (e.Status.Code == enErrorCode.Success)
                        {
                            if (e.DataTable != null && e.DataTable.Rows.Count > 0)
                            {
                                foreach (DataRowView dr in e.DataTable.DefaultView)
                                {
                                    if (dr["AUTH_OBJECT_CODE"].ToString() == "DEFAULT")
                                    {
                                        DefaultFolderAuthority = Utility.ToInt(dr["AUTHORITY_NO"], 0);
                                    }
                                    else if (dr["AUTH_OBJECT_CODE"].ToString() == "REPORT_TEMPLATE")
                                    {
                                        TemplateRootAuthority = Utility.ToInt(dr["AUTHORITY_NO"], 0);
                                    }
                                }
                            }
                            // No event is raised on failure, so listeners waiting for the
                            // authorities get no signal in that case.
                            if (OnDefaultFolderAuthorityReaded != null)
                            {
                                OnDefaultFolderAuthorityReaded(this, new EventArgs() );
                            }
                        }
                        break;
                    // Appends the re-read children that getSubFolderRefresh cleared, provided the
                    // caller's tag carries this job type; the result is also passed on unchanged
                    // in args.DataTable.
                    case enBizJobType.RefreshFolder:
                        if (e.Status.Code == enErrorCode.Success)
                        {
                            if (AllFolderTable != null)
                            {
                                // Rows are added by ItemArray, which places values by position;
                                // that works because the refresh and the full load both come from
                                // getSubFolderListSQL and so have the same column order.
                                foreach (DataRowView dr in e.DataTable.DefaultView)
                                {
                                    AllFolderTable.Rows.Add(dr.Row.ItemArray);
                                }
                                // Marks the appended rows as unchanged, matching the AcceptChanges
                                // done when the old children were removed.
                                AllFolderTable.AcceptChanges();
                            }
                        }
                        // DataTable is set even on failure, so listeners should check Success
                        // before using it.
                        args.DataTable = e.DataTable;
                        args.Tag = tag;
                        if (OnExecuteComplete != null)
                        {
                            OnExecuteComplete(this, args);
                        }
                        break;
                    // When the folder cache exists, the hits are copied into a new detached table;
                    // otherwise the server table is passed through as it is.
                    case enBizJobType.Search:
                        if (e.Status.Code == enErrorCode.Success)
                        {
                            if (AllFolderTable != null)
                            {
                                // The copy holds the same column names and types and the same
                                // values, copied row by row through ItemArray.
                                DataTable tempTable = CloneTableSchema(e.DataTable);

                                foreach (DataRowView dr in e.DataTable.DefaultView)
                                {
                                    tempTable.Rows.Add(dr.Row.ItemArray);
                                }

                                args.DataTable = tempTable;
                            }
                            else
                            {
                                args.DataTable = e.DataTable;
                            }

                        }
                        args.Tag = tag;

                        if (OnExecuteComplete != null)
                        {
                            OnExecuteComplete(this, args);
                        }
                        break;
                    // Both job types are plain pass-throughs: the caller's tag is returned and the
                    // data is attached only on success.
                    case enBizJobType.SubNodeRead:
                    case enBizJobType.SubItemsRead:
                        
                        args.Tag = e.Tag;

                        // Repeats the status check made before the switch, so Success and Message
                        // match that earlier setting.
                        if (e.Status.Code != enErrorCode.Success)
                        {
                            args.Success = false;
                            args.Message = e.Status.ErrorMessage;
                        }
                        else
                        {
                            args.Success = true;
                            args.DataTable = e.DataTable;
                        }

                        if (OnExecuteComplete != null)
                        {
                            OnExecuteComplete(this, args);
                        }
                        break;
                    // Each OPTION_CODE/OPTION_VALUE pair goes to DialogSetting, with null values
                    // turned into empty strings; no event tells callers that this has finished.
                    case enBizJobType.ReadServerOptions:
                        if (e.Status.Code == enErrorCode.Success)
                        {
                            string option_code, option_value;

                            foreach (DataRowView dr in e.DataTable.DefaultView)
                            {
                                option_code = Utility.ToString(dr["OPTION_CODE"], "");
                                option_value = Utility.ToString(dr["OPTION_VALUE"], "");

                                DialogSetting.setRepositoryOption(option_code, option_value);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reloading a level is done in two stages: the cached children of the parent are removed
        /// now, and the rows coming back are appended in the RefreshFolder branch when the caller's
        /// tag has that job type. Without a cache it only sends the query.
        /// </summary>
        public virtual void getSubFolderRefresh(string parentFolderCode, BizTag tag)
        {
            // 하위폴더 갱신을 요청할때는 먼저 하위폴더를 삭제한 후 새 폴더 목록을 불러온다.
            if (AllFolderTable != null)
            {
                // A fresh, empty path cache is created here because paths through the removed
                // folders may change.
                mFolderPathDictionary = new Dictionary<string, string>();

                DataRow dr;

                // Walks from the last row back to the first so RemoveAt does not shift rows that
                // have not been checked yet.
                for (int ii = AllFolderTable.Rows.Count - 1; ii >= 0; ii--)
                {
                    dr = AllFolderTable.Rows[ii];

                    // string.Equals(object) is false for DBNull or non-string values, so rows with
                    // no parent code are never removed.
                    if (parentFolderCode.Equals(dr["PARENT_FOLDER_CODE"]))
                    {
                        AllFolderTable.Rows.RemoveAt(ii);
                    }
                }

                // Commits the removals so the table holds no rows in the Deleted state before new
                // rows are appended.
                AllFolderTable.AcceptChanges();

                // Refreshes always use readwrite, which keeps any authority above zero, whatever
                // authority the first Connect used.
                string sql = getSubFolderListSQL(parentFolderCode, enumFileAuthority.readwrite);

                mConnection.Execute("MTXRPTY", sql, tag, 0);

            }
            else
            {
                string sql = getSubFolderListSQL(parentFolderCode, enumFileAuthority.readwrite);

                mConnection.Execute("MTXRPTY", sql, tag, 0);
            }
        }

        /// <summary>
        /// Answers from AllFolderTable when it is loaded, raising OnExecuteComplete before
        /// returning; before the first load it queries the server and the result arrives later
        /// through the handler with the caller's tag.
        /// </summary>
        public virtual void getSubFolderList(string parentFolderCode, BizTag tag)
        {
            if (AllFolderTable != null)
            {

                // The children are copied into a separate table so that changes made by listeners
                // do not touch the cache.
                DataTable tempTable = CloneTableSchema(AllFolderTable);

                // The view supplies rows in its current order and filter; on an unsorted view that
                // is the order from the folder query, which sorts by FOLDER_SEQ and then name.
                foreach (DataRowView dr in AllFolderTable.DefaultView)
                {
                    if (parentFolderCode.Equals(dr["PARENT_FOLDER_CODE"]))
                    {
                        tempTable.Rows.Add(dr.Row.ItemArray);
                    }
                }

                BizResultEventArgs args = new BizResultEventArgs();

                args.Tag = tag;
                args.Success = true;
                args.DataTable = tempTable;

                if (OnExecuteComplete != null)
                {
                    OnExecuteComplete(this, args);
                }

            }
            else
            {

                // Uses the default readwrite filter, the same as getSubFolderRefresh.
                string sql = getSubFolderListSQL(parentFolderCode);

                mConnection.Execute("MTXRPTY", sql, tag, 0);
            }

        }

        /// <summary>
        /// Returns folder rows with the user's highest qualifying authority as AUTH_NO; an empty or
        /// null parent lists all folders, otherwise only direct children of that parent.
        /// </summary>
        public virtual string getSubFolderListSQL(string parentFolderCode, enumFileAuthority autority = enumFileAuthority.readwrite)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(" SELECT  T1.FOLDER_CODE ");
            sb.AppendLine("       , T1.FOLDER_NAME ");
            // With no language index, empty columns keep the same column set so tables from either
            // branch have the same shape.
            if (DialogSetting.LanguageIndex <= 0)
            {
                sb.AppendLine("       , '' AS FOLDER_NAME_LANG ");
                sb.AppendLine("       , '' AS FOLDER_DESC_LANG ");
            }
            else
            {
                // The index picks a numbered column, for example LanguageIndex 2 reads
                // LANG.COMMENTS2 and LANG.TOOLTIP2; AppendFormat adds no line break, so the next
                // select item follows on the same line, which the leading commas keep valid.
                sb.AppendFormat("     , LANG.COMMENTS{0} AS FOLDER_NAME_LANG ", DialogSetting.LanguageIndex);
                sb.AppendFormat("     , LANG.TOOLTIP{0}  AS FOLDER_DESC_LANG ", DialogSetting.LanguageIndex);
            }
            sb.AppendLine("       , T1.PARENT_FOLDER_CODE ");
            // Coming from an inner join, only folders with a qualifying authority row appear at
            // all.
            sb.AppendLine("       , T2.AUTHORITY_NO AS AUTH_NO ");
            sb.AppendLine("       , T1.OWNER_CODE AS OWNER_CODE ");
            sb.AppendLine("       , T3.USER_NAME  AS OWNER_NAME ");
            sb.AppendLine("       , T1.CREATE_DATE ");
            sb.AppendLine("       , T1.MODIFY_DATE ");
            sb.AppendLine(" FROM MTX_FOLDER T1 ");
            sb.AppendLine(" INNER JOIN ( ");
            sb.AppendLine("             SELECT AUTH_OBJECT_CODE                ");
            // Per object, keeps the largest authority number among rows from the user's groups,
            // the user code itself and the DeptPath entries.
            sb.AppendLine("                  , MAX(AUTHORITY_NO) AUTHORITY_NO  ");
            sb.AppendLine("             FROM (                                 ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY     ");
            sb.AppendLine("                     WHERE SUBJECT_CODE ='G0'                           ");
            sb.AppendLine("                       AND AUTH_SUBJECT_CODE  IN (                      ");
            sb.AppendLine("                            SELECT A.GROUP_CODE  FROM MTX_GROUP A       ");
            sb.AppendLine("                            INNER JOIN MTX_GROUP_LINK B                 ");
            sb.AppendLine("                            ON A.GROUP_CODE = B.GROUP_CODE              ");
            // Single quotes in the user code are doubled, so a code like O'Neil becomes 'O''Neil'
            // inside the literal.
            sb.AppendFormat("                          AND B.USER_CODE = '{0}' \n", DialogSetting.UserCode.Replace("'", "''"));
            sb.AppendLine("                     )                                  ");
            sb.AppendLine("                     UNION ALL                          ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY      ");
            sb.AppendFormat("                   WHERE SUBJECT_CODE ='U0' AND AUTH_SUBJECT_CODE  = '{0}' \n", DialogSetting.UserCode.Replace("'", "''"));
            sb.AppendLine("                     UNION ALL                          ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY        ");
            // DeptPath is placed inside the IN list as it stands, so it must already be a
            // comma-separated list of quoted literals.
            sb.AppendFormat("                   WHERE SUBJECT_CODE = 'O0' AND AUTH_SUBJECT_CODE IN ({0})  ", DialogSetting.DeptPath);
            sb.AppendLine("             ) AUTH ");
            // The filter is applied before grouping, so the maximum is taken only over qualifying
            // rows. Example: a group grants 1 and the user grants 2 on one folder; read keeps 1
            // (the odd values 1,3,5,7), write keeps 2 (2,3,6,7), and readwrite keeps both and
            // yields 2.
            if (autority == enumFileAuthority.read)
                sb.AppendLine("             WHERE AUTH.AUTHORITY_NO IN(1,3,5,7) ");
            else if (autority == enumFileAuthority.write)
                sb.AppendLine("             WHERE AUTH.AUTHORITY_NO IN(2,3,6,7) ");
            else
                sb.AppendLine("             WHERE AUTH.AUTHORITY_NO > 0 ");
            sb.AppendLine("             GROUP BY    AUTH.AUTH_OBJECT_CODE ");
            sb.AppendLine(" ) T2 ");
            sb.AppendLine(" ON T1.FOLDER_CODE = T2.AUTH_OBJECT_CODE   ");
            sb.AppendLine(" LEFT OUTER JOIN MTX_USER T3 ON T1.OWNER_CODE = T3.USER_CODE  ");

            if (DialogSetting.LanguageIndex > 0)
            {
                sb.AppendLine(" LEFT OUTER JOIN MTX_META_DICTIONARY LANG ON T1.FOLDER_CODE = LANG.DICTIONARY_OBJECT_CODE  ");
            }

            // Quotes in the parent code are doubled before it is placed in the literal, as for the
            // user code.
            if (!string.IsNullOrEmpty(parentFolderCode))
            {
                sb.AppendLine(" WHERE T1.PARENT_FOLDER_CODE = '" + parentFolderCode.Replace("'", "''") + "' ");
            }

            // Sequence decides the order first; names break ties, using the localized name when a
            // language index is set.
            sb.AppendLine(" ORDER BY T1.FOLDER_SEQ ASC  ");

            if (DialogSetting.LanguageIndex <= 0)
            {
                sb.AppendLine("       , T1.FOLDER_NAME ASC ");
            }
            else
            {
                sb.AppendFormat("     , LANG.COMMENTS{0} ASC ", DialogSetting.LanguageIndex);
            }

            return sb.ToString();

        }
       

        /// <summary>
        /// Produces at most two rows, one each for "DEFAULT" and "REPORT_TEMPLATE", each carrying
        /// the highest authority from the same three sources used by the folder queries.
        /// </summary>
        public virtual string getDefaultFolderAuthoritySQL()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("  SELECT AUTH.AUTH_OBJECT_CODE,  MAX(AUTHORITY_NO) AUTHORITY_NO  ");
            sb.AppendLine("   FROM (                                 ");
            sb.AppendLine("    SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY     ");
            sb.AppendLine("     WHERE SUBJECT_CODE ='G0'                           ");
            sb.AppendLine("       AND AUTH_SUBJECT_CODE  IN (                      ");
            sb.AppendLine("                        SELECT A.GROUP_CODE  FROM MTX_GROUP A       ");
            sb.AppendLine("                        INNER JOIN MTX_GROUP_LINK B                 ");
            sb.AppendLine("                        ON A.GROUP_CODE = B.GROUP_CODE              ");
            sb.AppendFormat("                      AND B.USER_CODE = '{0}' \n", DialogSetting.UserCode.Replace("'", "''"));
            sb.AppendLine("        )                                  ");
            // The object-type and object-code filters are repeated in each UNION branch because
            // every branch reads MTX_AUTHORITY separately.
            sb.AppendLine("    AND OBJECT_CODE = 'F0' AND AUTH_OBJECT_CODE IN ( 'DEFAULT', 'REPORT_TEMPLATE') ");
            sb.AppendLine("    UNION ALL                          ");
            sb.AppendLine("    SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY      ");
            sb.AppendFormat("  WHERE SUBJECT_CODE ='U0' AND AUTH_SUBJECT_CODE  = '{0}' \n", DialogSetting.UserCode.Replace("'", "''"));
            sb.AppendLine("    AND OBJECT_CODE = 'F0' AND AUTH_OBJECT_CODE IN ( 'DEFAULT', 'REPORT_TEMPLATE') ");
            sb.AppendLine("    UNION ALL                          ");
            sb.AppendLine("    SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY        ");
            sb.AppendFormat("    WHERE SUBJECT_CODE = 'O0' AND AUTH_SUBJECT_CODE IN ({0})  ", DialogSetting.DeptPath);
            sb.AppendLine("    AND OBJECT_CODE = 'F0' AND AUTH_OBJECT_CODE IN ( 'DEFAULT', 'REPORT_TEMPLATE')  ");
            // The grouping here has no authority-value filter, so a maximum of 0 is returned and
            // stored as 0.
            sb.AppendLine("  ) AUTH GROUP BY AUTH.AUTH_OBJECT_CODE ");
            
            return sb.ToString();
        }

        /// <summary>
        /// Sends the combined folder-and-report listing for one parent; the result arrives through
        /// the handler with the caller's tag.
        /// </summary>
        public virtual void getFolderItems(string parentFolderCode, BizTag tag)
        {
            string sql = getFolderItemsSQL(parentFolderCode);

            mConnection.Execute("MTXRPTY", sql, tag, 0);
        }

        /// <summary>
        /// Lists direct subfolders and reports under one folder as one result with a shared column
        /// set, built as a UNION ALL of two selects wrapped in an outer select that sorts them.
        /// </summary>
        public virtual string getFolderItemsSQL(string parentFolderCode)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(" SELECT  V.FILE_CODE ");
            sb.AppendLine("       , V.FILE_NAME ");
            sb.AppendLine("       , V.FILE_DESC ");
            sb.AppendLine("       , V.FILE_NAME_LANG ");
            sb.AppendLine("       , V.FILE_DESC_LANG ");
            sb.AppendLine("       , V.PARENT_FOLDER_CODE ");
            sb.AppendLine("       , V.PARENT_FOLDER_NAME ");
            sb.AppendLine("       , V.AUTH_NO ");
            sb.AppendLine("       , V.OWNER_CODE ");
            sb.AppendLine("       , V.OWNER_NAME ");
            sb.AppendLine("       , V.CREATE_DATE ");
            sb.AppendLine("       , V.MODIFY_DATE ");
            sb.AppendLine("       , V.FILE_SIZE ");
            sb.AppendLine("       , V.MODULE_CODE ");
            // Always empty here; the search query fills the same column with REPORT_DESC.
            sb.AppendLine("       , '' AS FILE_FULL_PATH ");
            sb.AppendLine(" FROM ( ");


            // First branch: subfolders, returned as items with their own names and parent names.
            sb.AppendLine(" SELECT  T1.FOLDER_CODE AS FILE_CODE ");
            sb.AppendLine("       , T1.FOLDER_NAME AS FILE_NAME ");
            sb.AppendLine("       , T1.FOLDER_DESC AS FILE_DESC ");
            if (DialogSetting.LanguageIndex <= 0)
            {
                sb.AppendLine("       , '' AS FILE_NAME_LANG ");
                sb.AppendLine("       , '' AS FILE_DESC_LANG ");
            }
            else
            {
                sb.AppendFormat("     , LANG.COMMENTS{0} AS FILE_NAME_LANG ", DialogSetting.LanguageIndex);
                sb.AppendFormat("     , LANG.TOOLTIP{0}  AS FILE_DESC_LANG ", DialogSetting.LanguageIndex);
            }
            sb.AppendLine("       , T1.PARENT_FOLDER_CODE AS PARENT_FOLDER_CODE ");
            sb.AppendLine("       , T4.FOLDER_NAME AS PARENT_FOLDER_NAME ");
            sb.AppendLine("       , T2.AUTHORITY_NO AS AUTH_NO ");
            sb.AppendLine("       , T1.OWNER_CODE AS OWNER_CODE ");
            sb.AppendLine("       , T3.USER_NAME  AS OWNER_NAME ");
            sb.AppendLine("       , T1.CREATE_DATE ");
            sb.AppendLine("       , T1.MODIFY_DATE ");
            sb.AppendLine("       , NULL AS FILE_SIZE ");
            // FILE_SEQ1 is 1 for folders and 2 for reports, so the outer sort puts every folder
            // before every report, then orders by sequence and name.
            sb.AppendLine("       , 1   AS FILE_SEQ1  ");
            sb.AppendLine("       , T1.FOLDER_SEQ AS FILE_SEQ2 ");
            // Folder rows get the fixed module code 'F0', which sets them apart from report rows
            // that carry their own MODULE_CODE.
            sb.AppendLine("       , 'F0' AS MODULE_CODE ");
            sb.AppendLine(" FROM MTX_FOLDER T1 ");
            sb.AppendLine(" INNER JOIN ( ");
            sb.AppendLine("             SELECT AUTH_OBJECT_CODE                ");
            sb.AppendLine("                  , MAX(AUTHORITY_NO) AUTHORITY_NO  ");
            sb.AppendLine("             FROM (                                 ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY     ");
            sb.AppendLine("                     WHERE SUBJECT_CODE ='G0'                           ");
            sb.AppendLine("                       AND AUTH_SUBJECT_CODE  IN (                      ");
            sb.AppendLine("                            SELECT A.GROUP_CODE  FROM MTX_GROUP A       ");
            sb.AppendLine("                            INNER JOIN MTX_GROUP_LINK B                 ");
            sb.AppendLine("                            ON A.GROUP_CODE = B.GROUP_CODE              ");
            sb.AppendFormat("                          AND B.USER_CODE = '{0}' \n", DialogSetting.UserCode.Replace("'", "''"));
            sb.AppendLine("                     )                                  ");
            sb.AppendLine("                     UNION ALL                          ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY      ");
            sb.AppendFormat("                   WHERE SUBJECT_CODE ='U0' AND AUTH_SUBJECT_CODE  = '{0}' \n", DialogSetting.UserCode.Replace("'", "''"));
            sb.AppendLine("                     UNION ALL                          ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY        ");
            sb.AppendFormat("                   WHERE SUBJECT_CODE = 'O0' AND AUTH_SUBJECT_CODE IN ({0})  ", DialogSetting.DeptPath);
            sb.AppendLine("             ) AUTH ");
            // Subfolders are listed for any authority above zero, unlike the reports below, whose
            // filter depends on the dialog type.
            sb.AppendLine("             WHERE AUTH.AUTHORITY_NO > 0 ");
            sb.AppendLine("             GROUP BY    AUTH.AUTH_OBJECT_CODE ");
            sb.AppendLine(" ) T2 ");
            sb.AppendLine(" ON T1.FOLDER_CODE = T2.AUTH_OBJECT_CODE   ");
            sb.AppendLine(" LEFT OUTER JOIN MTX_USER T3 ON T1.OWNER_CODE = T3.USER_CODE  ");
            sb.AppendLine(" LEFT OUTER JOIN MTX_FOLDER T4 ON T1.PARENT_FOLDER_CODE  = T4.FOLDER_CODE  ");

            if (DialogSetting.LanguageIndex > 0)
            {
                sb.AppendLine(" LEFT OUTER JOIN MTX_META_DICTIONARY LANG ON T1.FOLDER_CODE = LANG.DICTIONARY_OBJECT_CODE  ");
            }

            // A null parent code throws here, before any query is sent.
            sb.AppendLine(" WHERE T1.PARENT_FOLDER_CODE = '" + parentFolderCode.Replace("'", "''") + "' ");
            sb.AppendLine(" UNION ALL ");

            // Second branch: reports stored in the folder, limited to the module codes set for the
            // dialog.
            sb.AppendLine(" SELECT  T1.REPORT_CODE AS FILE_CODE ");
            sb.AppendLine("       , T1.REPORT_NAME AS FILE_NAME ");
            sb.AppendLine("       , T1.REPORT_DESC AS FILE_DESC ");
            if (DialogSetting.LanguageIndex <= 0)
            {
                sb.AppendLine("       , '' AS FILE_NAME_LANG ");
                sb.AppendLine("       , '' AS FILE_DESC_LANG ");
            }
            else
            {
                sb.AppendFormat("     , LANG.COMMENTS{0} AS FILE_NAME_LANG ", DialogSetting.LanguageIndex);
                sb.AppendFormat("     , LANG.TOOLTIP{0}  AS FILE_DESC_LANG ", DialogSetting.LanguageIndex);
            }
            sb.AppendLine("       , T1.FOLDER_CODE AS PARENT_FOLDER_CODE ");
            sb.AppendLine("       , T4.FOLDER_NAME AS PARENT_FOLDER_NAME ");
            sb.AppendLine("       , T2.AUTHORITY_NO AS AUTH_NO ");
            sb.AppendLine("       , T1.OWNER_CODE AS OWNER_CODE ");
            sb.AppendLine("       , T3.USER_NAME  AS OWNER_NAME ");
            sb.AppendLine("       , T1.CREATE_DATE ");
            sb.AppendLine("       , T1.MODIFY_DATE ");
            sb.AppendLine("       , REPORT_SIZE AS FILE_SIZE ");
            // FILE_SEQ1 of 2 places reports after the folders from the first branch.
            sb.AppendLine("       , 2   AS FILE_SEQ1  ");
            sb.AppendLine("       , T1.REPORT_SEQ AS FILE_SEQ2 ");
            sb.AppendLine("       , T1.MODULE_CODE ");
            sb.AppendLine(" FROM MTX_REPORT T1 ");
            sb.AppendLine(" INNER JOIN ( ");
            sb.AppendLine("             SELECT AUTH_OBJECT_CODE                ");
            sb.AppendLine("                  , MAX(AUTHORITY_NO) AUTHORITY_NO  ");
            sb.AppendLine("             FROM (                                 ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY     ");
            sb.AppendLine("                     WHERE SUBJECT_CODE ='G0'                           ");
            sb.AppendLine("                       AND AUTH_SUBJECT_CODE  IN (                      ");
            sb.AppendLine("                            SELECT A.GROUP_CODE  FROM MTX_GROUP A       ");
            sb.AppendLine("                            INNER JOIN MTX_GROUP_LINK B                 ");
            sb.AppendLine("                            ON A.GROUP_CODE = B.GROUP_CODE              ");
            sb.AppendFormat("                          AND B.USER_CODE = '{0}' \n", DialogSetting.UserCode.Replace("'", "''"));
            sb.AppendLine("                     )                                  ");
            sb.AppendLine("                     UNION ALL                          ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY      ");
            sb.AppendFormat("                   WHERE SUBJECT_CODE ='U0' AND AUTH_SUBJECT_CODE  = '{0}' \n", DialogSetting.UserCode.Replace("'", "''"));
            sb.AppendLine("                     UNION ALL                          ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY        ");
            sb.AppendFormat("                   WHERE SUBJECT_CODE = 'O0' AND AUTH_SUBJECT_CODE IN ({0})  ", DialogSetting.DeptPath);
            sb.AppendLine("             ) AUTH ");
            // An Open dialog outside the designer, or a New dialog, keeps authorities 1,3,5,7;
            // every other case keeps 2,3,6,7.
            if ((DialogSetting.DialogType == enDialogType.Open && !DialogSetting.IsDesigner) ||
                DialogSetting.DialogType == enDialogType.New)
                sb.AppendLine("             WHERE AUTH.AUTHORITY_NO IN(1,3,5,7) ");
            else
                sb.AppendLine("             WHERE AUTH.AUTHORITY_NO IN(2,3,6,7) ");
            sb.AppendLine("             GROUP BY    AUTH.AUTH_OBJECT_CODE ");
            sb.AppendLine(" ) T2 ");
            sb.AppendLine(" ON T1.REPORT_CODE = T2.AUTH_OBJECT_CODE   ");
            sb.AppendLine(" LEFT OUTER JOIN MTX_USER T3 ON T1.OWNER_CODE = T3.USER_CODE  ");
            sb.AppendLine(" LEFT OUTER JOIN MTX_FOLDER T4 ON T1.FOLDER_CODE = T4.FOLDER_CODE  ");

            if (DialogSetting.LanguageIndex > 0)
            {
                sb.AppendLine(" LEFT OUTER JOIN MTX_META_DICTIONARY LANG ON T1.REPORT_CODE = LANG.DICTIONARY_OBJECT_CODE  ");
            }

            // ModuleCodes is placed inside the IN list as it stands, so it must already be a list
            // of quoted module codes.
            sb.AppendLine(" WHERE T1.FOLDER_CODE = '" + parentFolderCode.Replace("'", "''") + "' ");
            sb.AppendLine("   AND T1.MODULE_CODE IN (" + DialogSetting.ModuleCodes + ") ");
            sb.AppendLine(" ) V ");
            // The outer sort runs on the wrapped union so both branches are ordered together.
            sb.AppendLine(" ORDER BY V.FILE_SEQ1 ASC,  V.FILE_SEQ2 ASC , V.FILE_NAME ASC ");

            return sb.ToString();
        }

        /// <summary>
        /// Builds a slash-separated path by walking parent codes up through AllFolderTable.
        /// Example: B under A under DEFAULT gives "B/", then "A/B/", then "Public Folders/A/B/",
        /// always with a trailing slash; the result is cached for each code.
        /// </summary>
        public virtual string getFolderPath(string folderCode)
        {
            string path = "";

            if (AllFolderTable != null)
            {
                string searchCode = folderCode;

                // The cache is created on first use and replaced with an empty one by
                // getSubFolderRefresh.
                if (mFolderPathDictionary == null)
                {
                    mFolderPathDictionary = new Dictionary<string, string>();
                }

                // A cached path is returned without checking the table again, so it stays as
                // stored until the cache is reset.
                if (mFolderPathDictionary.ContainsKey(folderCode))
                {
                    return mFolderPathDictionary[folderCode];
                }

                // Ends when it reaches "MYDOCUMENT" or a code that has no row, so the virtual
                // personal folder gives just its own name followed by a slash.
                while (true)
                {
                    // "MYDOCUMENT" is the parent of the virtual personal folder and has no row of
                    // its own, so the walk stops here.
                    if ("MYDOCUMENT".Equals(searchCode)) break;

                    DataRow[] rows = AllFolderTable.Select("[FOLDER_CODE] = '" + searchCode.Replace("'", "''") + "' ");

                    if (rows.Length > 0)
                    {
                        // The "DEFAULT" folder is shown under the localized shared-folder name
                        // instead of its stored name.
                        if ("DEFAULT".Equals(searchCode))
                        {
                            path = ResourceManager.getLanguage("SharedFolderName", "Public Folders") + "/" + path;
                        }
                        else
                        {
                            path = Utility.ToString(rows[0]["FOLDER_NAME"], "") + "/" + path;
                        }

                        // A null parent becomes "", which matches no row and so ends the loop on
                        // the next pass.
                        searchCode = Utility.ToString(rows[0]["PARENT_FOLDER_CODE"], "");
                    }
                    else
                    {
                        // A code with no row, such as a root's parent, ends the walk with the path
                        // built so far; an unknown starting code gives "".
                        break;
                    }
                }

                // Add throws if the key is already present; the ContainsKey check above returns
                // before this point in that case.
                mFolderPathDictionary.Add(folderCode, path);
            }

            return path;
        }
      

        #endregion

        #region 검색관련 

        /// <summary>
        /// Runs a keyword search over reports in every folder; the parent folder code is not used.
        /// The result returns through the handler with the caller's tag.
        /// </summary>
        public virtual void ExecuteSearch(string parentFolderCode, string keyword, BizTag tag)
        {

            string sql = getSearchSQL(keyword);

            // Passes DialogSetting.MaxFilterItemCount where the other calls pass 0, together with
            // explicit cache and database options.
            mConnection.Execute("MTXRPTY", sql, tag, DialogSetting.MaxFilterItemCount, enCacheOption.Default, enDBType.MTXDB);
        }
      
        /// <summary>
        /// Matches reports by exact code or by substring of name, description, owner name and, when
        /// a language index is set, the localized texts. With an empty keyword each LIKE becomes
        /// '%%', so every report with a non-null name in the allowed modules matches.
        /// </summary>
        public virtual string getSearchSQL(string keyword)
        {
            StringBuilder sb = new StringBuilder();

            // Quotes are doubled once here, so every later use of the keyword in the query is
            // already quoted; % and _ in the keyword still act as LIKE wildcards.
            keyword = keyword.Replace("'", "''");

            sb.AppendLine(" SELECT  T1.REPORT_CODE AS FILE_CODE ");
            sb.AppendLine("       , T1.REPORT_NAME AS FILE_NAME ");
            sb.AppendLine("       , T1.REPORT_DESC AS FILE_DESC ");
            if (DialogSetting.LanguageIndex <= 0)
            {
                sb.AppendLine("       , '' AS FILE_NAME_LANG ");
                sb.AppendLine("       , '' AS FILE_DESC_LANG ");
            }
            else
            {
                sb.AppendFormat("     , LANG.COMMENTS{0} AS FILE_NAME_LANG ", DialogSetting.LanguageIndex);
                sb.AppendFormat("     , LANG.TOOLTIP{0}  AS FILE_DESC_LANG ", DialogSetting.LanguageIndex);
            }
            sb.AppendLine("       , T1.FOLDER_CODE AS PARENT_FOLDER_CODE ");
            sb.AppendLine("       , T4.FOLDER_NAME AS PARENT_FOLDER_NAME ");
            sb.AppendLine("       , T2.AUTHORITY_NO AS AUTH_NO ");
            sb.AppendLine("       , T1.OWNER_CODE AS OWNER_CODE ");
            sb.AppendLine("       , T3.USER_NAME  AS OWNER_NAME ");
            sb.AppendLine("       , T1.CREATE_DATE ");
            sb.AppendLine("       , T1.MODIFY_DATE ");
            sb.AppendLine("       , T1.REPORT_SIZE AS FILE_SIZE ");
            sb.AppendLine("       , T1.MODULE_CODE ");
            // The description is returned in the full-path column, whereas getFolderItemsSQL
            // returns an empty value there.
            sb.AppendLine("       , T1.REPORT_DESC AS FILE_FULL_PATH ");
            sb.AppendLine(" FROM MTX_REPORT T1 ");
            sb.AppendLine(" INNER JOIN ( ");
            sb.AppendLine("             SELECT AUTH_OBJECT_CODE                ");
            sb.AppendLine("                  , MAX(AUTHORITY_NO) AUTHORITY_NO  ");
            sb.AppendLine("             FROM (                                 ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY     ");
            sb.AppendLine("                     WHERE SUBJECT_CODE ='G0'                           ");
            sb.AppendLine("                       AND AUTH_SUBJECT_CODE  IN (                      ");
            sb.AppendLine("                            SELECT A.GROUP_CODE  FROM MTX_GROUP A       ");
            sb.AppendLine("                            INNER JOIN MTX_GROUP_LINK B                 ");
            sb.AppendLine("                            ON A.GROUP_CODE = B.GROUP_CODE              ");
            sb.AppendFormat("                          AND B.USER_CODE = '{0}' \n", DialogSetting.UserCode.Replace("'", "''"));
            sb.AppendLine("                     )                                  ");
            sb.AppendLine("                     UNION ALL                          ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY      ");
            sb.AppendFormat("                   WHERE SUBJECT_CODE ='U0' AND AUTH_SUBJECT_CODE  = '{0}' \n", DialogSetting.UserCode.Replace("'", "''"));
            sb.AppendLine("                     UNION ALL                          ");
            sb.AppendLine("                     SELECT AUTH_OBJECT_CODE, AUTHORITY_NO FROM MTX_AUTHORITY        ");
            sb.AppendFormat("                   WHERE SUBJECT_CODE = 'O0' AND AUTH_SUBJECT_CODE IN ({0})  ", DialogSetting.DeptPath);
            sb.AppendLine("             ) AUTH ");
            // Same dialog-type rule as the report branch of getFolderItemsSQL, so search returns
            // the same reports a folder listing would.
            if ((DialogSetting.DialogType == enDialogType.Open && !DialogSetting.IsDesigner) ||
                DialogSetting.DialogType == enDialogType.New)
                sb.AppendLine("             WHERE AUTH.AUTHORITY_NO IN(1,3,5,7) ");
            else
                sb.AppendLine("             WHERE AUTH.AUTHORITY_NO IN(2,3,6,7) ");
            sb.AppendLine("             GROUP BY    AUTH.AUTH_OBJECT_CODE ");
            sb.AppendLine(" ) T2 ");
            sb.AppendLine(" ON T1.REPORT_CODE = T2.AUTH_OBJECT_CODE   ");
            sb.AppendLine(" LEFT OUTER JOIN MTX_USER T3 ON T1.OWNER_CODE = T3.USER_CODE  ");
            sb.AppendLine(" LEFT OUTER JOIN MTX_FOLDER T4 ON T1.FOLDER_CODE  = T4.FOLDER_CODE  ");

            if (DialogSetting.LanguageIndex > 0)
            {
                sb.AppendLine(" LEFT OUTER JOIN MTX_META_DICTIONARY LANG ON T1.REPORT_CODE = LANG.DICTIONARY_OBJECT_CODE  ");
            }

            sb.AppendLine(" WHERE T1.MODULE_CODE IN (" + DialogSetting.ModuleCodes + ") ");
            // Only the code comparison is exact; all the other conditions are substring matches.
            sb.AppendLine(" AND ( T1.REPORT_CODE = '" + keyword + "'");
            sb.AppendLine("      OR  T1.REPORT_NAME LIKE '%" + keyword + "%'");
            sb.AppendLine("      OR  T1.REPORT_DESC LIKE '%" + keyword + "%'");
            sb.AppendLine("      OR  T3.USER_NAME LIKE '%" + keyword + "%'");
            if (DialogSetting.LanguageIndex > 0)
            {
                // No line break follows, so both conditions end up on one line before the closing
                // parenthesis, which is still valid SQL.
                sb.AppendFormat("      OR LANG.COMMENTS{0} LIKE '%{1}%' ", DialogSetting.LanguageIndex, keyword);
                sb.AppendFormat("      OR LANG.TOOLTIP{0}  LIKE '%{1}%' ", DialogSetting.LanguageIndex, keyword);
            }
            sb.AppendLine(" ) ");
            sb.AppendLine(" ORDER BY  T1.REPORT_NAME ASC  ");

            return sb.ToString();

        }

        #endregion
        #region Dispose

        bool disposed = false;

        #region IDisposable Members

        /// <summary>
        /// Runs the cleanup once and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Calls after the first return immediately, so the table is disposed at most once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;

            if (disposing)
            {
                // The cached table is disposed only on an explicit Dispose, not on a finalizer
                // path.
                if (AllFolderTable != null) AllFolderTable.Dispose();
            }

            // Drops the connection reference in both paths; a later Connect would create and
            // attach a new connection.
            mConnection = null;

            disposed = true;
        }

         #endregion
    }
}
