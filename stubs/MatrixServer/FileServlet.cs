// Stand-in for the MATRIX server (not in the repository): the repository file servlets. Files are kept
// under the server's file folder at their repository path; folders are MTX_FOLDER rows and files
// MTX_REPORT rows (REPORT_PATH: the file's path under the folder). Replies are plain text,
// "<@s@>0..." on success and "<@e@>message" on failure.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

namespace MatrixServer
{
    public class FileServlet
    {
        const string RPTY = Repository.RPTY_CONN;
        readonly MafServer server;

        public FileServlet(MafServer server)
        {
            this.server = server;
        }

        Repository Repository { get { return server.Repository; } }

        /// <summary>
        /// Upload.maf: a multipart post stores its file (UploadFile: at fpath/newname; a shell upload: at
        /// spath, registered as file scode in folder sfcode); a form post runs the shell action in flag.
        /// </summary>
        public void Upload(MafRequest request)
        {
            request.TextReply = true;
            string uid = request.Decrypt("UID");
            if (request.FileData != null)
            {
                string path = request["fpath"] != null ? request["fpath"] + "/" + request["newname"] : request["spath"];
                Save(path, request.FileData);
                if (request["fpath"] == null)
                {
                    string code = request["scode"];
                    DeleteFile(code);
                    AddFile(code, request.Decrypt("sname"), request["sfcode"], path, request.FileData.Length, request.Decrypt("module"), uid);
                }
                request.Write("<@s@>0" + path);
                return;
            }

            string[] codes = (request["scode"] ?? "").Split('|');
            switch (request["flag"])
            {
                case "10":
                    foreach (string code in codes) DeleteFolder(code);
                    break;
                case "11":
                    foreach (string code in codes) DeleteFile(code);
                    break;
                case "12":
                case "14":
                    Repository.Execute(RPTY, "UPDATE MTX_FOLDER SET FOLDER_NAME = ?, PARENT_FOLDER_CODE = ?, MODIFY_DATE = NOW() WHERE FOLDER_CODE = ?",
                        request.Decrypt("tname"), request["tfcode"], request["scode"]);
                    break;
                case "13":
                case "15":
                    Repository.Execute(RPTY, "UPDATE MTX_REPORT SET REPORT_NAME = ?, FOLDER_CODE = ?, MODIFY_CODE = ?, MODIFY_DATE = NOW() WHERE REPORT_CODE = ?",
                        request.Decrypt("tname"), request["tfcode"], uid, request["scode"]);
                    break;
                case "16":
                    string[] folders = request["sfcode"].Split('|'), folderNames = request.Decrypt("sname").Split('|'), parents = request["pfcode"].Split('|');
                    for (int i = 0; i < folders.Length; i++)
                    {
                        Repository.Execute(RPTY, "INSERT INTO MTX_FOLDER (FOLDER_CODE, FOLDER_NAME, PARENT_FOLDER_CODE, OWNER_CODE, CREATE_DATE, MODIFY_DATE) VALUES (?, ?, ?, ?, NOW(), NOW())",
                            folders[i], folderNames[i], parents[i], uid);
                        Grant(folders[i], "F0", uid);
                    }
                    break;
                case "17":
                    string[] names = request.Decrypt("sname").Split('|'), paths = request["spath"].Split('|'), folderCodes = request["pfcode"].Split('|'), sizes = request["fsize"].Split('|');
                    for (int i = 0; i < codes.Length; i++)
                        AddFile(codes[i], names[i], folderCodes[i], paths[i], long.Parse(sizes[i]), request.Decrypt("module"), uid);
                    break;
                default:
                    throw new Exception("Unknown flag " + request["flag"]);
            }
            request.Write("<@s@>0");
        }

        /// <summary>The folder under the server's base URL whose files (the designers' API catalogues) are served as they are.</summary>
        public const string ClientBin = "/Common/ClientBin/";

        /// <summary>
        /// Download.maf?resourceno=: the file of repository code resourceno, or else the file at path
        /// resourceno; offset and limit cut a part of it. Without resourceno, a path under
        /// &lt;base&gt;/Common/ClientBin/ is the file at that path (from Common/ClientBin on).
        /// </summary>
        public void Download(MafRequest request)
        {
            string path = Uri.UnescapeDataString(request.Context.Request.Url.AbsolutePath);
            string resource = request["resourceno"] ?? (path.Contains(ClientBin) ? path.Substring(path.IndexOf(ClientBin) + 1) : "");
            DataTable report = Repository.Query(RPTY, "SELECT REPORT_PATH FROM MTX_REPORT WHERE REPORT_CODE = ?", resource);
            string file = FullPath(0 < report.Rows.Count ? report.Rows[0][0].ToString() : resource);
            if (!File.Exists(file))
            {
                request.Context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                return;
            }
            byte[] data = File.ReadAllBytes(file);
            long offset = 0, limit = 0;
            long.TryParse(request["offset"], out offset);
            long.TryParse(request["limit"], out limit);
            offset = Math.Min(offset, data.Length);
            if (limit <= 0 || data.Length - offset < limit) limit = data.Length - offset;
            request.Output.Write(data, (int)offset, (int)limit);
        }

        void DeleteFolder(string code)
        {
            foreach (DataRow row in Repository.Query(RPTY, "SELECT FOLDER_CODE FROM MTX_FOLDER WHERE PARENT_FOLDER_CODE = ?", code).Rows)
                DeleteFolder(row[0].ToString());
            foreach (DataRow row in Repository.Query(RPTY, "SELECT REPORT_CODE FROM MTX_REPORT WHERE FOLDER_CODE = ?", code).Rows)
                DeleteFile(row[0].ToString());
            Repository.Execute(RPTY, "DELETE FROM MTX_FOLDER WHERE FOLDER_CODE = ?", code);
            Repository.Execute(RPTY, "DELETE FROM MTX_AUTHORITY WHERE AUTH_OBJECT_CODE = ?", code);
        }

        public void DeleteFile(string code)
        {
            foreach (DataRow row in Repository.Query(RPTY, "SELECT REPORT_PATH FROM MTX_REPORT WHERE REPORT_CODE = ?", code).Rows)
                File.Delete(FullPath(row[0].ToString()));
            Repository.Execute(RPTY, "DELETE FROM MTX_REPORT WHERE REPORT_CODE = ?", code);
            Repository.Execute(RPTY, "DELETE FROM MTX_AUTHORITY WHERE AUTH_OBJECT_CODE = ?", code);
        }

        void AddFile(string code, string name, string folderCode, string path, long size, string module, string uid)
        {
            Repository.Execute(RPTY, @"INSERT INTO MTX_REPORT (REPORT_CODE, REPORT_NAME, REPORT_DESC, FOLDER_CODE, REPORT_SEQ, REPORT_PATH, REPORT_SIZE,
                                                            MODULE_CODE, OWNER_CODE, MODIFY_CODE, CREATE_DATE, MODIFY_DATE)
                                       VALUES (?, ?, '', ?, 1, ?, ?, ?, ?, ?, NOW(), NOW())", code, name, folderCode, path, size, module, uid, uid);
            Grant(code, "R0", uid);
        }

        /// <summary>The owner gets read and write authority (3) on a new object, as the client's own report save does.</summary>
        void Grant(string code, string objectType, string uid)
        {
            Repository.Execute(RPTY, @"INSERT INTO MTX_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO, CREATE_DATE, MODIFY_DATE)
                                       VALUES (?, ?, 'U0', ?, 3, NOW(), NOW())", uid, code, objectType);
        }

        void Save(string path, byte[] data)
        {
            string file = FullPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, data);
        }

        string FullPath(string path)
        {
            return Path.Combine(server.FilePath, path.TrimStart('/'));
        }
    }
}
