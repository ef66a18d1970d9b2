// Stand-in for the MATRIX server (not in the repository): the servlets the canvas designer and the
// repository file dialog call. DataSet.maf answers the file dialog's commands (_WORK_TYPE_=FILE_DIALOG)
// and the designer's start values (_WORK_TYPE_=VARIABLE); SimpleSSO.maf hands out a one-time token
// for a user and turns it into a session; Studio.maf stores a designer report; updateSession.jsp keeps
// the session. Replies are plain text.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using IXRIRIA.ZENRELIO.Core.Data;

namespace MatrixServer
{
    public class CanvasServlet
    {
        const string RPTY = Repository.RPTY_CONN;
        const string SPLITTER = "§";
        readonly MafServer server;
        readonly FileServlet files;
        /// <summary>SSO tokens not yet used, with their user.</summary>
        readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

        public CanvasServlet(MafServer server, FileServlet files)
        {
            this.server = server;
            this.files = files;
        }

        Repository Repository { get { return server.Repository; } }

        static string Base64(string value)
        {
            return MTXEncoder.Decrypt(enEncodeType.encBase64, value);
        }

        /// <summary>DataSet.maf: the file dialog's commands and the designer's start values; any other post runs as a query.</summary>
        public void DataSet(MafRequest request)
        {
            switch (request["_WORK_TYPE_"])
            {
                case "FILE_DIALOG":
                    request.TextReply = true;
                    FileDialog(request);
                    break;
                case "VARIABLE":
                    request.TextReply = true;
                    if (Base64(request["DATA"]) != "iCANVAS_INIT") throw new Exception("Unknown variable " + Base64(request["DATA"]));
                    Variables(request);
                    break;
                default:
                    server.Servlets[""](request);
                    break;
            }
        }

        /// <summary>
        /// A command on a repository folder or report: code, name and ext come SEED-encrypted, data holds
        /// user§language§departments. The reply is &lt;@RESULT_START@&gt;CODE=...&lt;@r@&gt;key=value...&lt;@RESULT_END@&gt;
        /// with CODE OK or the reason of the refusal.
        /// </summary>
        void FileDialog(MafRequest request)
        {
            string code = request.Decrypt("code"), name = request.Decrypt("name"), ext = request.Decrypt("ext") ?? "";
            string user = (request.Decrypt("data") ?? "").Split(new[] { SPLITTER }, StringSplitOptions.None)[0];
            var values = new Dictionary<string, string>();
            string result = "OK";
            switch (request["cmd"])
            {
                case "CREATE_FOLDER":
                    if (FolderNamed(code, name) != null) { result = "FOLDER_EXIST"; break; }
                    string folder = "FLD" + Guid.NewGuid().ToString("N").ToUpper();
                    Repository.Execute(RPTY, "INSERT INTO MTX_FOLDER (FOLDER_CODE, FOLDER_NAME, PARENT_FOLDER_CODE, FOLDER_SEQ, OWNER_CODE, CREATE_DATE, MODIFY_DATE) VALUES (?, ?, ?, 1, ?, NOW(), NOW())",
                        folder, name, code, user);
                    Repository.Execute(RPTY, "INSERT INTO MTX_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO, CREATE_DATE, MODIFY_DATE) VALUES (?, ?, 'U0', 'F0', 7, NOW(), NOW())",
                        user, folder);
                    values["FOLDER_CODE"] = folder;
                    break;
                case "RENAME_FOLDER":
                    if (FolderNamed(Value("SELECT PARENT_FOLDER_CODE FROM MTX_FOLDER WHERE FOLDER_CODE = ?", code), name) != null) { result = "FOLDER_EXIST"; break; }
                    Repository.Execute(RPTY, "UPDATE MTX_FOLDER SET FOLDER_NAME = ?, MODIFY_DATE = NOW() WHERE FOLDER_CODE = ?", name, code);
                    break;
                case "RENAME_REPORT":
                    if (ReportNamed(Value("SELECT FOLDER_CODE FROM MTX_REPORT WHERE REPORT_CODE = ?", code), name) != null) { result = "FILE_EXIST"; break; }
                    Repository.Execute(RPTY, "UPDATE MTX_REPORT SET REPORT_NAME = ?, MODIFY_CODE = ?, MODIFY_DATE = NOW() WHERE REPORT_CODE = ?", name, user, code);
                    break;
                case "DELETE_FOLDER":
                    if (Value("SELECT COUNT(*) FROM MTX_FOLDER WHERE PARENT_FOLDER_CODE = ?", code) != "0"
                        || Value("SELECT COUNT(*) FROM MTX_REPORT WHERE FOLDER_CODE = ?", code) != "0") { result = "NOT_EMPTY"; break; }
                    Repository.Execute(RPTY, "DELETE FROM MTX_FOLDER WHERE FOLDER_CODE = ?", code);
                    Repository.Execute(RPTY, "DELETE FROM MTX_AUTHORITY WHERE AUTH_OBJECT_CODE = ?", code);
                    break;
                case "DELETE_REPORT":
                    files.DeleteFile(code);
                    break;
                case "CHK_OPEN_NAME":
                case "CHK_SAVE_NAME":
                    values["REPORT_CODE"] = ReportNamed(code, name) ?? "";
                    if (request["cmd"] == "CHK_OPEN_NAME" && values["REPORT_CODE"] == "") result = "FILE_NOT_EXIST";
                    break;
                case "MOVE_FOLDER":
                    if (request["md"] == "F0") Repository.Execute(RPTY, "UPDATE MTX_FOLDER SET PARENT_FOLDER_CODE = ? WHERE FOLDER_CODE = ?", name, code);
                    else Repository.Execute(RPTY, "UPDATE MTX_REPORT SET FOLDER_CODE = ? WHERE REPORT_CODE = ?", name, code);
                    break;
                case "UPDATE_CATEGORY":
                    Repository.Execute(RPTY, "DELETE FROM MTX_CATS_REPORT WHERE REPORT_CODE = ?", code);
                    foreach (string category in ext.Split(new[] { SPLITTER }, StringSplitOptions.RemoveEmptyEntries))
                        Repository.Execute(RPTY, "INSERT INTO MTX_CATS_REPORT (CATS_CODE, REPORT_CODE) VALUES (?, ?)", category, code);
                    break;
                case "UPDATE_AUTHORITY":
                    Repository.Execute(RPTY, "DELETE FROM MTX_AUTHORITY WHERE AUTH_OBJECT_CODE = ?", code);
                    foreach (string subject in ext.Split(new[] { SPLITTER }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] s = subject.Split('|');
                        Repository.Execute(RPTY, "INSERT INTO MTX_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO, CREATE_DATE, MODIFY_DATE) VALUES (?, ?, ?, ?, ?, NOW(), NOW())",
                            s[1], code, s[0], request["md"] == "F0" ? "F0" : "R0", int.Parse(s[2]));
                    }
                    break;
                case "BACKUP_REPORT":
                    string path = Value("SELECT REPORT_PATH FROM MTX_REPORT WHERE REPORT_CODE = ?", code);
                    int seq = int.Parse(Value("SELECT COALESCE(MAX(SEQ), 0) + 1 FROM MTX_CM_REPORT_LIST WHERE REPORT_CODE = ?", code));
                    File.Copy(FullPath(path), FullPath(path) + "." + seq);
                    Repository.Execute(RPTY, "INSERT INTO MTX_CM_REPORT_LIST (REPORT_CODE, SEQ, REPORT_SIZE, CREATE_USER, CREATE_DATE, CM_DESC) VALUES (?, ?, ?, ?, NOW(), ?)",
                        code, seq, new FileInfo(FullPath(path)).Length, user, name);
                    break;
                case "RESTORE_REPORT":
                    path = Value("SELECT REPORT_PATH FROM MTX_REPORT WHERE REPORT_CODE = ?", code);
                    if (!File.Exists(FullPath(path) + "." + name)) { result = "FILE_NOT_EXIST"; break; }
                    File.Copy(FullPath(path) + "." + name, FullPath(path), true);
                    Repository.Execute(RPTY, "UPDATE MTX_REPORT SET REPORT_SIZE = ?, MODIFY_CODE = ?, MODIFY_DATE = NOW() WHERE REPORT_CODE = ?",
                        new FileInfo(FullPath(path)).Length, user, code);
                    break;
                default:
                    result = "NG";
                    values["NAME"] = "Unknown command " + request["cmd"];
                    break;
            }
            var reply = new StringBuilder("<@RESULT_START@>CODE=" + result);
            foreach (var pair in values) reply.Append("<@r@>" + pair.Key + "=" + pair.Value);
            request.Write(reply.Append("<@RESULT_END@>").ToString());
        }

        string Value(string sql, params object[] values)
        {
            DataTable table = Repository.Query(RPTY, sql, values);
            return table.Rows.Count == 0 ? null : table.Rows[0][0].ToString();
        }

        string FolderNamed(string parent, string name)
        {
            return Value("SELECT FOLDER_CODE FROM MTX_FOLDER WHERE PARENT_FOLDER_CODE = ? AND FOLDER_NAME = ?", parent, name);
        }

        string ReportNamed(string folder, string name)
        {
            return Value("SELECT REPORT_CODE FROM MTX_REPORT WHERE FOLDER_CODE = ? AND REPORT_NAME = ?", folder, name);
        }

        string FullPath(string path)
        {
            return Path.Combine(server.FilePath, path.TrimStart('/'));
        }

        string SessionUser(MafRequest request)
        {
            Cookie cookie = request.Context.Request.Cookies["JSESSIONID"];
            string user;
            if (cookie == null || !server.Sessions.TryGetValue(cookie.Value, out user)) throw new Exception("No session");
            return user;
        }

        /// <summary>
        /// The start values of the session's user: &lt;@ row &lt;@r@&gt; row ... @&gt;, each row Base64 of fields
        /// joined by &lt;@c@&gt;: OPTION code value; DBMS code name product sid; MTXRPTY code name product;
        /// USER_ROLE group; LANG_LIST language key (its last digit the language's column index); SESSION
        /// DeptCode / USER_NAME / LANG_IDX value.
        /// </summary>
        void Variables(MafRequest request)
        {
            string user = SessionUser(request);
            var rows = new List<string>();
            Action<string, DataTable> add = (kind, table) =>
            {
                foreach (DataRow row in table.Rows)
                    rows.Add(MTXEncoder.Encrypt(enEncodeType.encBase64, kind + "<@c@>" + string.Join("<@c@>", row.ItemArray)));
            };
            add("OPTION", Repository.Query(RPTY, "SELECT OPTION_CODE, OPTION_VALUE FROM MTX_OPTION"));
            add("DBMS", Repository.Query(RPTY, "SELECT DBMS_CODE, COALESCE(DBMS_ALIAS_NAME, DBMS_CODE), PRODUCT_NO, DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE <> ?", RPTY));
            add("MTXRPTY", Repository.Query(RPTY, "SELECT DBMS_CODE, COALESCE(DBMS_ALIAS_NAME, DBMS_CODE), PRODUCT_NO FROM MTX_DBMS WHERE DBMS_CODE = ?", RPTY));
            add("USER_ROLE", Repository.Query(RPTY, "SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = ?", user));
            DataTable langs = Repository.Query(RPTY, "SELECT LANG_CODE, LANG_NAME_COLUMN FROM MTX_LANG ORDER BY LANG_NAME_COLUMN");
            add("LANG_LIST", langs);

            // The user's department and the departments above it, as the quoted list the clients' SQL takes.
            var depts = new List<string>();
            for (string org = Value("SELECT ORG_CODE FROM MTX_USER WHERE USER_CODE = ?", user); !string.IsNullOrEmpty(org) && !depts.Contains("'" + org + "'");
                 org = Value("SELECT PARENT_ORG_CODE FROM MTX_ORG WHERE ORG_CODE = ?", org))
                depts.Add("'" + org.Replace("'", "''") + "'");
            if (depts.Count == 0) depts.Add("'DEFAULT'");
            var session = new DataTable();
            session.Columns.Add();
            session.Columns.Add();
            session.Rows.Add("DeptCode", string.Join(",", depts));
            session.Rows.Add("USER_NAME", Value("SELECT USER_NAME FROM MTX_USER WHERE USER_CODE = ?", user));
            if (0 < langs.Rows.Count)
            {
                string column = langs.Rows[0][1].ToString();
                session.Rows.Add("LANG_IDX", column.Substring(column.Length - 1));
            }
            add("SESSION", session);
            request.Write("<@" + string.Join("<@r@>", rows) + "@>");
        }

        /// <summary>
        /// SimpleSSO.maf (and the portal's sso_url_login.jsp): userId (AES or Base64) gets a one-time token; token opens a session for its user and
        /// sets the session cookie. The licence of a sign-on is not checked here.
        /// </summary>
        public void SimpleSSO(MafRequest request)
        {
            request.TextReply = true;
            if (request["userId"] != null)
            {
                string token = Guid.NewGuid().ToString("N").ToUpper();
                // The designer module (010) sends the user AES-encrypted, the canvas dialog Base64-encoded.
                string aes = MTXEncoder.Decrypt(enEncodeType.AES, request["userId"]);
                lock (tokens) tokens[token] = string.IsNullOrEmpty(aes) ? Base64(request["userId"]) : aes;
                request.Write(token);
                return;
            }
            string user;
            lock (tokens)
            {
                if (!tokens.TryGetValue(request["token"] ?? "", out user)) throw new Exception("Invalid token");
                tokens.Remove(request["token"]);
            }
            string session = Guid.NewGuid().ToString("N").ToUpper();
            server.Sessions[session] = user;
            request.Context.Response.AppendCookie(new Cookie("JSESSIONID", session, "/"));
            request.Write("OK");
        }

        /// <summary>updateSession.jsp: keeps the session; nothing to answer.</summary>
        public void UpdateSession(MafRequest request)
        {
            request.TextReply = true;
        }

        /// <summary>
        /// Studio.maf, cname=service.SaveReportMultipart: stores the report XML of inputxml as report
        /// ReportInfo/@ReportCode (module SD) in folder ReportInfo/@FolderCode, its file at
        /// ReportInfo/@SavePath. The reply is {"retcode":"0"}, or {"retcode":"1","message":...} when it
        /// is refused.
        /// </summary>
        public void Studio(MafRequest request)
        {
            request.TextReply = true;
            if (request["cname"] != "service.SaveReportMultipart") throw new Exception("Unknown service " + request["cname"]);
            var doc = new XmlDocument();
            doc.LoadXml(request["inputxml"]);
            var info = (XmlElement)doc.SelectSingleNode("//ReportInfo");
            string code = info.GetAttribute("ReportCode"), folder = info.GetAttribute("FolderCode"), name = info.GetAttribute("ReportName");
            string user = Base64(request["userId"]);
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(folder))
            {
                request.Write("{\"retcode\":\"1\",\"message\":\"ReportCode and FolderCode are required\"}");
                return;
            }
            string path = "/" + info.GetAttribute("SavePath");
            byte[] data = Encoding.UTF8.GetBytes(request["inputxml"]);
            Directory.CreateDirectory(Path.GetDirectoryName(FullPath(path)));
            File.WriteAllBytes(FullPath(path), data);
            if (Value("SELECT REPORT_CODE FROM MTX_REPORT WHERE REPORT_CODE = ?", code) == null)
            {
                Repository.Execute(RPTY, @"INSERT INTO MTX_REPORT (REPORT_CODE, REPORT_NAME, REPORT_DESC, FOLDER_CODE, REPORT_SEQ, REPORT_PATH, REPORT_SIZE, MODULE_CODE, OWNER_CODE, MODIFY_CODE, CREATE_DATE, MODIFY_DATE)
                                           VALUES (?, ?, ?, ?, 1, ?, ?, 'SD', ?, ?, NOW(), NOW())", code, name, info.GetAttribute("Description"), folder, path, data.Length, user, user);
                Repository.Execute(RPTY, "INSERT INTO MTX_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO, CREATE_DATE, MODIFY_DATE) VALUES (?, ?, 'U0', 'R0', 3, NOW(), NOW())", user, code);
            }
            else
                Repository.Execute(RPTY, "UPDATE MTX_REPORT SET REPORT_NAME = ?, REPORT_DESC = ?, FOLDER_CODE = ?, REPORT_PATH = ?, REPORT_SIZE = ?, MODIFY_CODE = ?, MODIFY_DATE = NOW() WHERE REPORT_CODE = ?",
                    name, info.GetAttribute("Description"), folder, path, data.Length, user, code);
            request.Write("{\"retcode\":\"0\"}");
        }
    }
}
