/*
 * Builds SQL text for organization, group, user and category authority lookups and sends it
 * through one data-source connection, handing each result to a callback the caller supplies.
 * Connect must run first: it creates the connection once, subscribes the completion handler and
 * opens it. Each query method wraps its callback (and, for the filtered and node queries, a caller
 * tag) in an AuthorityServiceArgs and passes it with BizFactory.MTXRPTY to mConnection.Execute.
 * When a request completes, the handler queues work on this UserControl's Dispatcher, copies the
 * result table and status onto that args object and calls the callback with it. The subject
 * queries share the columns TYPE, CODE, NAME and PCODE, and all but the tree query add
 * AUTHORITY_NO; TYPE 'O0', 'G0' or 'U0' marks an organization, group or user row.
 */
using System;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

namespace iCANVAS.Dialog.Biz
{
    /// <summary>
    /// AuthorityService 사용자 Library
    /// </summary>
    public class AuthorityServiceClient : UserControl
    {
        // MTW 접속을 위한 클래스
        DataSourceBase mConnection = null;

        /// <summary>
        /// 데이터서버 연결
        /// </summary>
        public void Connect()
        {
            // The setup runs only once, because mConnection is non-null after the first successful
            // call. With a null or empty DialogSetting.ServiceURL nothing is created. Every query
            // method calls mConnection.Execute directly, so each one throws a
            // NullReferenceException unless Connect has already run with a URL set.
            if (mConnection == null && !string.IsNullOrEmpty(DialogSetting.ServiceURL))
            {
                // Connection 구하기
                mConnection = DataSourceFactory.getConnection(DialogSetting.ServiceURL);
                // The request properties are set on the new connection before Open, so they are in
                // place for the first request. UserCode is read from DialogSetting only at this
                // point.
                mConnection.IsCanceled = false;
                mConnection.UserCode = DialogSetting.UserCode;
                mConnection.ModuleName = "i-AUD";

                // 실행완료에 대한 이벤트 처리
                mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);

                // 데이터서버 연결
                mConnection.Open(DialogSetting.ServiceURL);
            }
        }

        // 실행완료에 대한 이벤트 처리
        private void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            // The handler body is queued with BeginInvoke on this control's Dispatcher. The result
            // fields and the callback therefore run on the thread that owns the control, whichever
            // thread raised ExecuteCompleted, and this handler returns before the callback has
            // run.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The cast expects e.Tag to hold an AuthorityServiceArgs, the type that each query
                // method here passes to Execute. As with any as-cast, a Tag of another type gives
                // null.
                var args = e.Tag as AuthorityServiceArgs;
                // The result table is copied onto the args whatever the status, so the callback
                // gets the table that e carries even when the request failed.
                args.DataTable = e.DataTable;

                if (args == null) return;

                // 실행 성공 여부
                if (e.Status.Code == enErrorCode.OK)
                {
                    // On an OK status only Success is set. Message keeps its earlier value, which
                    // is null for a fresh AuthorityServiceArgs.
                    args.Success = true;

                }
                else
                {
                    args.Success = false;
                    // The server's error text goes into Message, so the callback receives both the
                    // false flag and the reason.
                    args.Message = e.Status.ErrorMessage;
                }

                // callback 호출
                if (args.CallBack != null)
                {
                    // The callback receives the same args object, now carrying Success, Message,
                    // DataTable and any Tag the query method set. When there is no callback, the
                    // result is dropped.
                    args.CallBack(args);
                }
            }));
        }

       
        /// <summary>
        /// 부서사용자 조회
        /// </summary>
        /// <param name="callback">조회 완료 후 호출될 함수</param>
        public void ExecuteTreeSource(CallBackFunction callback)
        {
            // Builds one UNION ALL query over every organization and every group, with no
            // authority columns and no filter. Organization rows point to their parent through
            // PCODE, and group rows get a NULL PCODE, so groups have no parent in the result.
            StringBuilder oStringBuilder = new StringBuilder();

            // Both SELECTs return the same four columns, TYPE, CODE, NAME and PCODE, in the same
            // order, as UNION ALL requires. TYPE 'O0' marks an organization row and 'G0' marks a
            // group row.
            oStringBuilder.AppendLine(" SELECT   'O0'      AS TYPE   ");
            oStringBuilder.AppendLine("        , ORG_CODE  AS CODE   ");
            oStringBuilder.AppendLine("        , ORG_NAME  AS NAME   ");
            oStringBuilder.AppendLine("        , PARENT_ORG_CODE  AS PCODE  ");
            oStringBuilder.AppendLine(" FROM MTX_ORG                 ");
            oStringBuilder.AppendLine(" UNION ALL                    ");
            oStringBuilder.AppendLine(" SELECT   'G0'      AS TYPE   ");
            oStringBuilder.AppendLine("		, GROUP_CODE   AS CODE   ");
            oStringBuilder.AppendLine("		, GROUP_NAME   AS NAME   ");
            oStringBuilder.AppendLine("		, NULL         AS PCODE  ");
            oStringBuilder.AppendLine(" FROM MTX_GROUP ");

            // No Tag is set here, so the callback's args.Tag is null.
            mConnection.Execute(BizFactory.MTXRPTY, oStringBuilder.ToString()
                                                     , new AuthorityServiceArgs(callback), 0);
        }

        /// <summary>
        /// 부서사용자 조회
        /// </summary>
        /// <param name="pCode"></param>
        /// <param name="type"></param>
        /// <param name="callback">조회 완료 후 호출될 함수</param>
        /// <param name="tag">사용자 지정 값</param>  
        public void ExecuteOrgUsers(string pCode, string type, string object_code, CallBackFunction callback, object tag)
        {
            // Returns the children of one tree node, each with its AUTHORITY_NO for object_code.
            // An organization node returns its sub-organizations and its users; a group node
            // returns either all groups or that group's members. For type O0 or G0, object_code
            // always reaches Replace, and pCode does too except in the $GROUP_ROOT$ case, so a
            // null value there throws.
            StringBuilder oStringBuilder = new StringBuilder();

            // A type other than "O0" or "G0" matches neither branch, and an empty SQL string is
            // sent to Execute.
            if (type == "O0")
            {
                // The sentinel "$ORG_ROOT$" returns only the organization whose code is 'DEFAULT'
                // as the child row, instead of looking up children by PARENT_ORG_CODE.
                if (pCode == "$ORG_ROOT$")
                {
                    oStringBuilder.AppendLine(" SELECT   'O0'      AS TYPE   ");
                    oStringBuilder.AppendLine("        , T1.ORG_CODE  AS CODE   ");
                    oStringBuilder.AppendLine("        , T1.ORG_NAME  AS NAME   ");
                    oStringBuilder.AppendLine("        , T1.PARENT_ORG_CODE  AS PCODE  ");
                    oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
                    oStringBuilder.AppendLine(" FROM MTX_ORG T1               ");
                    // The LEFT OUTER JOIN keeps every organization even when it has no grant row,
                    // and AUTHORITY_NO is then NULL. The object-code match sits in ON rather than
                    // WHERE, so it only decides which grant row joins and never removes an
                    // organization.
                    oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
                    oStringBuilder.AppendLine("            ON T1.ORG_CODE = T2.AUTH_SUBJECT_CODE ");
                    oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'O0' ");
                    // Doubling single quotes keeps the value inside its literal: object_code R'1
                    // becomes 'R''1'. AppendFormat adds no line break, so the next fragment
                    // continues on the same line and depends on its own leading space.
                    oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", object_code.Replace("'", "''"));
                    oStringBuilder.AppendLine(" WHERE T1.ORG_CODE = 'DEFAULT' ");
                }
                else
                {
                    oStringBuilder.AppendLine(" SELECT   'O0'      AS TYPE   ");
                    oStringBuilder.AppendLine("        , T1.ORG_CODE  AS CODE   ");
                    oStringBuilder.AppendLine("        , T1.ORG_NAME  AS NAME   ");
                    oStringBuilder.AppendLine("        , T1.PARENT_ORG_CODE  AS PCODE  ");
                    oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
                    oStringBuilder.AppendLine(" FROM MTX_ORG T1               ");
                    oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
                    oStringBuilder.AppendLine("            ON T1.ORG_CODE = T2.AUTH_SUBJECT_CODE ");
                    oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'O0' ");
                    oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", object_code.Replace("'", "''"));
                    // For a non-root organization node, the children are the organizations whose
                    // PARENT_ORG_CODE equals pCode.
                    oStringBuilder.AppendFormat(" WHERE T1.PARENT_ORG_CODE = '{0}' ", pCode.Replace("'", "''"));
                }
                // The user part is added in both organization cases and filters on T1.ORG_CODE =
                // pCode. With pCode "$ORG_ROOT$", it therefore looks for users whose org code is
                // that literal text, not users of 'DEFAULT'.
                oStringBuilder.AppendLine(" UNION ALL   ");
                // The column order matches the organization SELECT above, with USER_CODE as CODE
                // and the user's ORG_CODE as PCODE, so user rows hang under their organization.
                oStringBuilder.AppendLine(" SELECT   'U0'      AS TYPE   ");
                oStringBuilder.AppendLine("        , T1.USER_CODE  AS CODE   ");
                oStringBuilder.AppendLine("        , T1.USER_NAME  AS NAME   ");
                oStringBuilder.AppendLine("        , T1.ORG_CODE  AS PCODE  ");
                oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
                oStringBuilder.AppendLine(" FROM MTX_USER T1               ");
                oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
                oStringBuilder.AppendLine("            ON T1.USER_CODE = T2.AUTH_SUBJECT_CODE ");
                oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'U0' ");
                oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", object_code.Replace("'", "''"));
                oStringBuilder.AppendFormat(" WHERE T1.ORG_CODE = '{0}' ", pCode.Replace("'", "''"));
            }
            else if (type == "G0")
            {
                // Equals is called on the literal, so a null pCode does not throw at this check;
                // it falls through to the else branch.
                if ("$GROUP_ROOT$".Equals(pCode))
                {
                    // At the group root, every group is listed with its grant for object_code.
                    // There is no WHERE clause, and PCODE is NULL because groups have no parent.
                    oStringBuilder.AppendLine(" SELECT   'G0'      AS TYPE   ");
                    oStringBuilder.AppendLine("        , T1.GROUP_CODE  AS CODE   ");
                    oStringBuilder.AppendLine("        , T1.GROUP_NAME  AS NAME   ");
                    oStringBuilder.AppendLine("        , NULL           AS PCODE  ");
                    oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
                    oStringBuilder.AppendLine(" FROM MTX_GROUP T1               ");
                    oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
                    oStringBuilder.AppendLine("             ON  T1.GROUP_CODE = T2.AUTH_SUBJECT_CODE ");
                    oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'G0' ");
                    oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", object_code.Replace("'", "''"));
                }
                else
                {
                    // Under type G0, any other pCode is treated as a group code and returns that
                    // group's member users, found through MTX_GROUP_LINK. Their PCODE is the
                    // user's organization, not the group.
                    oStringBuilder.AppendLine(" SELECT   'U0'      AS TYPE   ");
                    oStringBuilder.AppendLine("        , T1.USER_CODE  AS CODE   ");
                    oStringBuilder.AppendLine("        , T1.USER_NAME  AS NAME   ");
                    oStringBuilder.AppendLine("        , T1.ORG_CODE  AS PCODE  ");
                    oStringBuilder.AppendLine("        , AUTH.AUTHORITY_NO  AS AUTHORITY_NO  ");
                    oStringBuilder.AppendLine(" FROM MTX_USER T1               ");
                    // The INNER JOINs keep only users who have a link row to a group that exists
                    // in MTX_GROUP.
                    oStringBuilder.AppendLine(" INNER JOIN  MTX_GROUP_LINK T2 ON T1.USER_CODE = T2.USER_CODE ");
                    oStringBuilder.AppendLine(" INNER JOIN  MTX_GROUP      T3 ON T2.GROUP_CODE = T3.GROUP_CODE ");
                    // The authority join uses the alias AUTH because T2 and T3 already name the
                    // link and group tables. It matches the user's own 'U0' grant, not the
                    // group's.
                    oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  AUTH   ");
                    oStringBuilder.AppendLine("             ON T1.USER_CODE = AUTH.AUTH_SUBJECT_CODE ");
                    oStringBuilder.AppendLine("             AND AUTH.SUBJECT_CODE = 'U0' ");
                    oStringBuilder.AppendFormat("           AND AUTH.AUTH_OBJECT_CODE  = '{0}' ", object_code.Replace("'", "''"));
                    oStringBuilder.AppendFormat(" WHERE T3.GROUP_CODE = '{0}' ", pCode.Replace("'", "''"));
                }
            }

            // Unlike ExecuteTreeSource, this method stores the caller's tag in the args, and the
            // completion handler passes it back to the callback unchanged.
            var oArgs = new AuthorityServiceArgs(callback);
            oArgs.Tag = tag;

            mConnection.Execute(BizFactory.MTXRPTY, oStringBuilder.ToString(), oArgs, 0);
        }

        /// <summary>
        /// 부서사용자 조회
        /// </summary>
        /// <param name="callback">조회 완료 후 호출될 함수</param>
        /// <param name="tag">사용자 지정 값</param>  
        public void ExecuteFilterOrgUsers(string pCode, string type, string filter, string object_code, CallBackFunction callback, object tag)
        {
            // Runs the same node queries as ExecuteOrgUsers, with an extra LIKE test on the code
            // or name of each returned row. pCode, type, object_code and the root sentinels behave
            // exactly as they do there.
            StringBuilder oStringBuilder = new StringBuilder();

            // Only quotes are doubled, so % and _ in filter keep their LIKE wildcard meaning. A
            // null filter stays null; AppendFormat formats a null argument as empty text, which
            // gives LIKE '%%' and matches every non-null value.
            if (filter != null) filter = filter.Replace("'", "''");

            if (type == "O0")
            {
                if (pCode == "$ORG_ROOT$")
                {
                    oStringBuilder.AppendLine(" SELECT   'O0'      AS TYPE   ");
                    oStringBuilder.AppendLine("        , T1.ORG_CODE  AS CODE   ");
                    oStringBuilder.AppendLine("        , T1.ORG_NAME  AS NAME   ");
                    oStringBuilder.AppendLine("        , T1.PARENT_ORG_CODE  AS PCODE  ");
                    oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
                    oStringBuilder.AppendLine(" FROM MTX_ORG T1               ");
                    oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
                    oStringBuilder.AppendLine("            ON T1.ORG_CODE = T2.AUTH_SUBJECT_CODE ");
                    oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'O0' ");
                    oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", object_code.Replace("'", "''"));
                    oStringBuilder.AppendLine(" WHERE T1.ORG_CODE = 'DEFAULT' ");
                    // Both {0} placeholders take the same filter, so "ab" produces ORG_NAME LIKE
                    // '%ab%' OR ORG_CODE LIKE '%ab%'. The parentheses keep the OR inside the AND,
                    // so the ORG_CODE = 'DEFAULT' condition still applies to both tests.
                    oStringBuilder.AppendFormat(" AND (T1.ORG_NAME LIKE '%{0}%' OR T1.ORG_CODE LIKE '%{0}%')", filter);
                }
                else
                {
                    oStringBuilder.AppendLine(" SELECT   'O0'      AS TYPE   ");
                    oStringBuilder.AppendLine("        , T1.ORG_CODE  AS CODE   ");
                    oStringBuilder.AppendLine("        , T1.ORG_NAME  AS NAME   ");
                    oStringBuilder.AppendLine("        , T1.PARENT_ORG_CODE  AS PCODE  ");
                    oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
                    oStringBuilder.AppendLine(" FROM MTX_ORG T1               ");
                    oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
                    oStringBuilder.AppendLine("            ON T1.ORG_CODE = T2.AUTH_SUBJECT_CODE ");
                    oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'O0' ");
                    oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", object_code.Replace("'", "''"));
                    oStringBuilder.AppendFormat(" WHERE T1.PARENT_ORG_CODE = '{0}' ", pCode.Replace("'", "''"));
                    oStringBuilder.AppendFormat(" AND (T1.ORG_NAME LIKE '%{0}%' OR T1.ORG_CODE LIKE '%{0}%')", filter);
                }
                oStringBuilder.AppendLine(" UNION ALL   ");
                oStringBuilder.AppendLine(" SELECT   'U0'      AS TYPE   ");
                oStringBuilder.AppendLine("        , T1.USER_CODE  AS CODE   ");
                oStringBuilder.AppendLine("        , T1.USER_NAME  AS NAME   ");
                oStringBuilder.AppendLine("        , T1.ORG_CODE  AS PCODE  ");
                oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
                oStringBuilder.AppendLine(" FROM MTX_USER T1               ");
                oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
                oStringBuilder.AppendLine("            ON T1.USER_CODE = T2.AUTH_SUBJECT_CODE ");
                oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'U0' ");
                oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", object_code.Replace("'", "''"));
                oStringBuilder.AppendFormat(" WHERE T1.ORG_CODE = '{0}' ", pCode.Replace("'", "''"));
                // User rows are filtered on USER_CODE or USER_NAME, whether or not the
                // organization rows above matched the filter.
                oStringBuilder.AppendFormat(" AND (T1.USER_CODE LIKE '%{0}%' OR T1.USER_NAME LIKE '%{0}%')", filter);
            }
            else if (type == "G0")
            {
                if ("$GROUP_ROOT$".Equals(pCode))
                {
                    oStringBuilder.AppendLine(" SELECT   'G0'      AS TYPE   ");
                    oStringBuilder.AppendLine("        , T1.GROUP_CODE  AS CODE   ");
                    oStringBuilder.AppendLine("        , T1.GROUP_NAME  AS NAME   ");
                    oStringBuilder.AppendLine("        , NULL           AS PCODE  ");
                    oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
                    oStringBuilder.AppendLine(" FROM MTX_GROUP T1               ");
                    oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
                    oStringBuilder.AppendLine("             ON  T1.GROUP_CODE = T2.AUTH_SUBJECT_CODE ");
                    oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'G0' ");
                    oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", object_code.Replace("'", "''"));
                    // This branch has no other WHERE condition, so the two LIKE tests are the
                    // whole filter over all groups.
                    oStringBuilder.AppendFormat(" WHERE T1.GROUP_CODE LIKE '%{0}%' OR T1.GROUP_NAME LIKE '%{0}%'", filter);
                }
                else
                {
                    oStringBuilder.AppendLine(" SELECT   'U0'      AS TYPE   ");
                    oStringBuilder.AppendLine("        , T1.USER_CODE  AS CODE   ");
                    oStringBuilder.AppendLine("        , T1.USER_NAME  AS NAME   ");
                    oStringBuilder.AppendLine("        , T1.ORG_CODE  AS PCODE  ");
                    oStringBuilder.AppendLine("        , AUTH.AUTHORITY_NO  AS AUTHORITY_NO  ");
                    oStringBuilder.AppendLine(" FROM MTX_USER T1               ");
                    oStringBuilder.AppendLine(" INNER JOIN  MTX_GROUP_LINK T2 ON T1.USER_CODE = T2.USER_CODE ");
                    oStringBuilder.AppendLine(" INNER JOIN  MTX_GROUP      T3 ON T2.GROUP_CODE = T3.GROUP_CODE ");
                    oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  AUTH   ");
                    oStringBuilder.AppendLine("             ON T1.USER_CODE = AUTH.AUTH_SUBJECT_CODE ");
                    oStringBuilder.AppendLine("             AND AUTH.SUBJECT_CODE = 'U0' ");
                    oStringBuilder.AppendFormat("           AND AUTH.AUTH_OBJECT_CODE  = '{0}' ", object_code.Replace("'", "''"));
                    oStringBuilder.AppendFormat(" WHERE T3.GROUP_CODE = '{0}' ", pCode.Replace("'", "''"));
                    // Members are narrowed to those whose code or name contains filter, within the
                    // group given by pCode.
                    oStringBuilder.AppendFormat(" AND (T1.USER_CODE LIKE '%{0}%' OR T1.USER_NAME LIKE '%{0}%')", filter);
                }
            }

            var oArgs = new AuthorityServiceArgs(callback);
            oArgs.Tag = tag;

            mConnection.Execute(BizFactory.MTXRPTY, oStringBuilder.ToString(), oArgs, 0);
        }

        /// <summary>
        /// 부서사용자 조회
        /// </summary>
        /// <param name="callback">조회 완료 후 호출될 함수</param>
        public void AllAuthSubjectList(string authObjectCode, CallBackFunction callback)
        {
            // Lists only the subjects that hold a grant for authObjectCode. The INNER JOINs drop
            // every organization, group and user without a matching MTX_AUTHORITY row, across the
            // whole tree rather than under one node. A null authObjectCode throws at Replace.
            StringBuilder oStringBuilder = new StringBuilder();

            oStringBuilder.AppendLine(" SELECT   'O0'      AS TYPE   ");
            oStringBuilder.AppendLine("        , T1.ORG_CODE  AS CODE   ");
            oStringBuilder.AppendLine("        , T1.ORG_NAME  AS NAME   ");
            oStringBuilder.AppendLine("        , T1.PARENT_ORG_CODE  AS PCODE  ");
            oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
            oStringBuilder.AppendLine(" FROM MTX_ORG T1               ");
            oStringBuilder.AppendLine(" INNER JOIN MTX_AUTHORITY  T2   ");
            oStringBuilder.AppendLine("         ON T1.ORG_CODE = T2.AUTH_SUBJECT_CODE ");
            oStringBuilder.AppendLine("        AND T2.SUBJECT_CODE = 'O0' ");
            oStringBuilder.AppendFormat("      AND T2.AUTH_OBJECT_CODE  = '{0}' ", authObjectCode.Replace("'", "''"));
            oStringBuilder.AppendLine(" UNION ALL   ");
            oStringBuilder.AppendLine(" SELECT   'G0'      AS TYPE   ");
            oStringBuilder.AppendLine("        , T1.GROUP_CODE  AS CODE   ");
            oStringBuilder.AppendLine("        , T1.GROUP_NAME  AS NAME   ");
            oStringBuilder.AppendLine("        , NULL           AS PCODE  ");
            oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
            oStringBuilder.AppendLine(" FROM MTX_GROUP T1               ");
            oStringBuilder.AppendLine(" INNER JOIN MTX_AUTHORITY  T2   ");
            oStringBuilder.AppendLine("             ON  T1.GROUP_CODE = T2.AUTH_SUBJECT_CODE ");
            oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'G0' ");
            oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", authObjectCode.Replace("'", "''"));

            // The third UNION ALL part adds users, and all three parts keep the same five columns
            // in the same order.
            oStringBuilder.AppendLine(" UNION ALL   ");
            oStringBuilder.AppendLine(" SELECT   'U0'      AS TYPE   ");
            oStringBuilder.AppendLine("        , T1.USER_CODE  AS CODE   ");
            oStringBuilder.AppendLine("        , T1.USER_NAME  AS NAME   ");
            oStringBuilder.AppendLine("        , T1.ORG_CODE  AS PCODE  ");
            oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
            oStringBuilder.AppendLine(" FROM MTX_USER T1               ");
            oStringBuilder.AppendLine(" INNER JOIN MTX_AUTHORITY  T2   ");
            oStringBuilder.AppendLine("            ON T1.USER_CODE = T2.AUTH_SUBJECT_CODE ");
            oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'U0' ");
            oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", authObjectCode.Replace("'", "''"));

            // No Tag is set, so the callback's args.Tag is null.
            var oArgs = new AuthorityServiceArgs(callback);

            mConnection.Execute(BizFactory.MTXRPTY, oStringBuilder.ToString(), oArgs, 0);
        }

        /// <summary>
        /// 사용자검색
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="callback"></param>
        public void ExecuteFilter(string object_code, string keyword, CallBackFunction callback)
        {
            // SQL문 생성
            StringBuilder oStringBuilder = new StringBuilder();

            // Both inputs are escaped once here and reused in every part. A null keyword or
            // object_code throws at Replace before any SQL is built.
            var escapedKeyword = keyword.Replace("'", "''");
            var escapedCode = object_code.Replace("'", "''");

            oStringBuilder.AppendLine(" SELECT   'O0'      AS TYPE   ");
            oStringBuilder.AppendLine("        , T1.ORG_CODE  AS CODE   ");
            oStringBuilder.AppendLine("        , T1.ORG_NAME  AS NAME   ");
            oStringBuilder.AppendLine("        , T1.PARENT_ORG_CODE  AS PCODE  ");
            oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
            oStringBuilder.AppendLine(" FROM MTX_ORG T1               ");
            oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
            oStringBuilder.AppendLine("         ON T1.ORG_CODE = T2.AUTH_SUBJECT_CODE ");
            oStringBuilder.AppendLine("          AND T2.SUBJECT_CODE = 'O0' ");
            oStringBuilder.AppendFormat("        AND T2.AUTH_OBJECT_CODE  = '{0}' ", escapedCode);
            // The keyword is matched anywhere in the code or name of every organization, so "ab"
            // becomes LIKE '%ab%'. The OR needs no parentheses because the object-code test sits
            // in the join's ON clause.
            oStringBuilder.AppendFormat(" WHERE T1.ORG_CODE  LIKE '%{0}%'  ", escapedKeyword);
            oStringBuilder.AppendFormat("   OR  T1.ORG_NAME  LIKE '%{0}%'  ", escapedKeyword);

            oStringBuilder.AppendLine(" UNION ALL   ");
            oStringBuilder.AppendLine(" SELECT   'G0'      AS TYPE   ");
            oStringBuilder.AppendLine("        , T1.GROUP_CODE  AS CODE   ");
            oStringBuilder.AppendLine("        , T1.GROUP_NAME  AS NAME   ");
            oStringBuilder.AppendLine("        , NULL           AS PCODE  ");
            oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
            oStringBuilder.AppendLine(" FROM MTX_GROUP T1               ");
            oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
            oStringBuilder.AppendLine("             ON  T1.GROUP_CODE = T2.AUTH_SUBJECT_CODE ");
            oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'G0' ");
            oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", escapedCode);
            oStringBuilder.AppendFormat(" WHERE T1.GROUP_CODE  LIKE '%{0}%'  ", escapedKeyword);
            oStringBuilder.AppendFormat("   OR  T1.GROUP_NAME  LIKE '%{0}%'  ", escapedKeyword);

            oStringBuilder.AppendLine(" UNION ALL   ");
            oStringBuilder.AppendLine(" SELECT   'U0'      AS TYPE   ");
            oStringBuilder.AppendLine("        , T1.USER_CODE  AS CODE   ");
            oStringBuilder.AppendLine("        , T1.USER_NAME  AS NAME   ");
            oStringBuilder.AppendLine("        , T1.ORG_CODE  AS PCODE  ");
            oStringBuilder.AppendLine("        , T2.AUTHORITY_NO  AS AUTHORITY_NO  ");
            oStringBuilder.AppendLine(" FROM MTX_USER T1               ");
            oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_AUTHORITY  T2   ");
            oStringBuilder.AppendLine("            ON T1.USER_CODE = T2.AUTH_SUBJECT_CODE ");
            oStringBuilder.AppendLine("             AND T2.SUBJECT_CODE = 'U0' ");
            oStringBuilder.AppendFormat("           AND T2.AUTH_OBJECT_CODE  = '{0}' ", escapedCode);
            oStringBuilder.AppendFormat(" WHERE T1.USER_CODE  LIKE '%{0}%'  ", escapedKeyword);
            oStringBuilder.AppendFormat("   OR  T1.USER_NAME  LIKE '%{0}%'  ", escapedKeyword);

            var oArgs = new AuthorityServiceArgs(callback);

            // This call passes 10000L as the last Execute argument, where the other query methods
            // pass 0.
            mConnection.Execute(BizFactory.MTXRPTY, oStringBuilder.ToString(), oArgs, 10000L);
        }
        
        /// <summary>
        /// Lists the categories the current user may access, each with the highest authority number
        /// the user reaches through group membership, a direct user grant or an organization in
        /// DialogSetting.DeptPath. CATE_CODE shows whether the category is linked to the report
        /// fileCode.
        /// </summary>
        public void ExecuteAllCategoryList(String fileCode, CallBackFunction callback)
        {
            // SQL문 생성
            StringBuilder oStringBuilder = new StringBuilder();

            // A null fileCode or UserCode becomes empty text before escaping, so it appears as ''
            // in the SQL instead of throwing.
            var escapedFileCode = (fileCode ?? "").Replace("'", "''");
            var escapedUserCode = (DialogSetting.UserCode ?? "").Replace("'", "''");

            oStringBuilder.AppendLine(" SELECT   T1.CATS_CODE AS CODE  ");
            oStringBuilder.AppendLine(" 	, T1.CATS_NAME AS NAME  ");
            oStringBuilder.AppendLine(" 	, T1.PARENT_CATS_CODE AS PCODE  ");
            oStringBuilder.AppendLine(" 	, AUTH.AUTHORITY_NO AS AUTHORITY_NO  ");
            // CATE_CODE comes from the outer join to MTX_CATS_REPORT. It is NULL for categories
            // not linked to fileCode and equals CODE otherwise.
            oStringBuilder.AppendLine(" 	, T2.CATS_CODE AS CATE_CODE  ");
            oStringBuilder.AppendLine(" FROM MTX_CATEGORY T1  ");
            oStringBuilder.AppendLine(" LEFT OUTER JOIN MTX_CATS_REPORT T2 ON T1.CATS_CODE = T2.CATS_CODE AND T2.REPORT_CODE = '" + escapedFileCode + "'  ");
            oStringBuilder.AppendLine(" INNER JOIN (     ");
            // The derived table collects the user's 'C0' grants from all three subject kinds and
            // keeps MAX(AUTHORITY_NO) per category. For example, a group grant of 1, a user grant
            // of 3 and an organization grant of 2 on one category give 3.
            oStringBuilder.AppendLine("   SELECT V.AUTH_OBJECT_CODE, MAX(V.AUTHORITY_NO) AS AUTHORITY_NO FROM(  ");
            oStringBuilder.AppendLine(" 	 	SELECT * FROM MTX_AUTHORITY     ");
            // Group grants count for every group the user is linked to through MTX_GROUP_LINK.
            oStringBuilder.AppendLine(" 		WHERE SUBJECT_CODE ='G0' AND AUTH_SUBJECT_CODE    IN (     ");
            oStringBuilder.AppendLine(" 			SELECT A.GROUP_CODE  FROM MTX_GROUP A     ");
            oStringBuilder.AppendLine(" 			INNER JOIN MTX_GROUP_LINK B      ");
            oStringBuilder.AppendLine(" 			ON A.GROUP_CODE = B.GROUP_CODE     ");
            oStringBuilder.AppendLine(" 			AND B.USER_CODE = '" + escapedUserCode + "' ");
            oStringBuilder.AppendLine(" 		) AND OBJECT_CODE ='C0' ");
            oStringBuilder.AppendLine(" 		UNION ALL     ");
            oStringBuilder.AppendLine(" 		SELECT * FROM MTX_AUTHORITY     ");
            oStringBuilder.AppendLine(" 		WHERE SUBJECT_CODE ='U0' AND AUTH_SUBJECT_CODE  = '" + escapedUserCode + "' ");            
            oStringBuilder.AppendLine(" 		  AND OBJECT_CODE ='C0' ");
            oStringBuilder.AppendLine(" 		UNION ALL   ");
            oStringBuilder.AppendLine(" 		SELECT * FROM MTX_AUTHORITY     ");
            // DialogSetting.DeptPath is placed inside IN ( ) unchanged, so its text must already
            // be a SQL list of quoted organization codes.
            oStringBuilder.AppendLine(" 		WHERE SUBJECT_CODE = 'O0' AND AUTH_SUBJECT_CODE IN  ( " + DialogSetting.DeptPath + " )");
            oStringBuilder.AppendLine(" 		  AND OBJECT_CODE ='C0' ");
            oStringBuilder.AppendLine("        ) V GROUP BY V.AUTH_OBJECT_CODE ");
            // The INNER JOIN drops every category on which the user holds no grant at all.
            oStringBuilder.AppendLine(" ) AUTH ON T1.CATS_CODE = AUTH.AUTH_OBJECT_CODE");
            // Categories whose highest grant is 0 or below are also dropped, so a category reached
            // only through grants of 0 does not appear.
            oStringBuilder.AppendLine("   WHERE AUTH.AUTHORITY_NO > 0  ");

            // The 'DEFAULT' category is excluded from the list.
            oStringBuilder.AppendLine("   AND T1.CATS_CODE <> 'DEFAULT' ");

            var oArgs = new AuthorityServiceArgs(callback);

            mConnection.Execute(BizFactory.MTXRPTY, oStringBuilder.ToString(), oArgs, 0);
        }
    }

    /// <summary>
    /// 조회 완료 이벤트의 Result를 설정하는 Argument
    /// </summary>
    public class AuthorityServiceArgs : EventArgs
    {
        /// <summary>
        /// The constructor only stores the callback. DataTable, Success and Message are filled
        /// later by the completion handler, and Tag is set by the query methods that take one.
        /// </summary>
        public AuthorityServiceArgs(CallBackFunction callback)
        {
            this.CallBack = callback;
        }

        /// <summary>
        /// Success is false until the completion handler sets it, so a callback never sees true
        /// unless the status was OK.
        /// </summary>
        public bool Success { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// The type is fully qualified because System.Data is not imported in this file.
        /// </summary>
        public System.Data.DataTable DataTable { get; set; }
        public CallBackFunction CallBack { get; set; }
        /// <summary>
        /// Carries the caller's own value from ExecuteOrgUsers or ExecuteFilterOrgUsers back to the
        /// callback. It is null for the other query methods.
        /// </summary>
        public object Tag { get; set; }
    }
}
