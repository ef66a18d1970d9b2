/*
 * Browses, downloads and deletes log files on a server through a single servlet endpoint, choosing
 * the action by the CMD_TYPE query value: 0 for the listing, 1 for a file's text, and 2 for the
 * delete call. ReadFileList turns the XML listing into TreeView nodes whose Tag is a LogModelNode
 * holding name, type, path and server. The read, save and delete methods later take those tags
 * back to build their requests. Every request goes through ReadServerText, which returns
 * exceptions as text instead of throwing, so callers always get a string. The save methods mirror
 * the tree into local files and folders, keeping each name inside the chosen folder through
 * CombineInside.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Net;

namespace IXRIRIA.Trace
{
    /// <summary>
    /// Server Log Reader
    /// </summary>
    public class ServerLogReader
    {

        // 로그 파일 조회시 사용할 이미지 번호릉 ImageList 와 연관이 있어야함
        private const int IMG_FOLDER_CLOSE = 0;
        /// <summary>
        /// Indexes into the tree's ImageList: 1 for folders, 2 for files; server root nodes get 3,
        /// set directly in ReadFileList.
        /// </summary>
        private const int IMG_FOLDER_OPEN = 1;
        private const int IMG_FILE = 2;
        /// <summary>
        /// The base URL as given; the ServiceURL getter appends the servlet path to it.
        /// </summary>
        private string mServiceURL;

        public string ServiceURL
        {
            get
            {
                // Null or empty stays empty so callers can test it; otherwise the result has
                // exactly one slash, e.g. a base ending in app or app/ both give
                // app/servlet/DataSet.maf.
                if (string.IsNullOrEmpty(mServiceURL))
                    return string.Empty;
                if (mServiceURL.EndsWith("/"))
                    return mServiceURL + "servlet/DataSet.maf";
                else
                    return mServiceURL + "/servlet/DataSet.maf";
            }
            set { mServiceURL = value; }
        }

        public ServerLogReader() : base()
        {
        }

        /// <summary>
        /// get DBR Log File List
        /// </summary>
        /// <param name="tree">file list을 보여줄 트리</param>
        /// <param name="url">로그를 얻을수 있는 서블릿 경로 : http://localhost/XMLApp/servlet/DataSet.maf</param>
        /// <returns></returns>
        public string ReadFileList(TreeView tree, String url)
        {
            // Setting and then reading ServiceURL stores the base and returns the full servlet
            // URL; every public request method follows this pattern.
            ServiceURL = url;
            if (string.IsNullOrEmpty(ServiceURL))
                return "URL is Empty";

            string xml = null;
            url = ServiceURL + "?_WORK_TYPE_=LOGVIEW&CMD_TYPE=0";

            // Redraw is suspended while nodes are rebuilt; the finally block below calls EndUpdate
            // even on the early return or an exception.
            tree.BeginUpdate();
            try
            {
                
                // Old nodes are cleared before the request, so a failed request leaves an empty
                // tree.
                tree.Nodes.Clear();

                // reques server log file list
                xml = ReadServerText(url); 
                
                if (string.IsNullOrEmpty(xml))
                    return url + "\nresult is empty";

                // make tree node
                // prepare update tree
                
                string type = null;
                string path = null;
                string name = null;
                string serverName = null;

                TreeNode root = null;
                using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                {
                    while (reader.Read())
                    {
                        // Each Server element becomes a top-level node, and ReadSubtree gives
                        // readSubFolders only that element's contents.
                        if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("Server"))
                        {
                            type = reader.GetAttribute("Type");
                            path = reader.GetAttribute("Path");
                            name = reader.GetAttribute("Name");
                            serverName = reader.GetAttribute("Server");
                            root = tree.Nodes.Add(name);
                            root.ImageIndex = root.SelectedImageIndex = 3;
                            root.Tag = new LogModelNode(name, type, path, serverName);
                            XmlReader subReader = reader.ReadSubtree();
                            readSubFolders(tree, subReader, root);
                        }
                    }
                }
                // Sorting happens once, after all servers are added, and orders nodes by text at
                // every level.
                tree.Sort();                                // 서버 경로유형 노드 정렬
            }
            catch (Exception e)
            {
                return "XML=" + xml + "\n" + e.ToString();
            }
            finally
            {
                // complete to update tree 
                tree.EndUpdate();
            }
            return string.Empty;
        }

        /// <summary>
        /// The element name is always File; its Type attribute decides whether a file node or a
        /// folder node is made. A folder gets its own subtree reader and a recursive call, so its
        /// children are added under the new node. An element whose Type is neither File nor Folder
        /// gets no node.
        /// </summary>
        private void readSubFolders(TreeView tree, XmlReader subReader, TreeNode parentNode)
        {

            string type = null;
            string path = null;
            string name = null;
           
            string serverName = null;
            TreeNode treeNode = null;
            while (subReader.Read())
            {
                if (subReader.NodeType == XmlNodeType.Element &&
                    subReader.Name.Equals("File"))
                {
                    type = subReader.GetAttribute("Type");
                    path = subReader.GetAttribute("Path");
                    name = subReader.GetAttribute("Name");
                    serverName = subReader.GetAttribute("Server");
                    LogModelNode tag = new LogModelNode(name, type, path, serverName);
                    if ("File".Equals(type))
                    {
                        makeNode(tree, parentNode, tag, true);
                    }
                    else if ("Folder".Equals(type))
                    {
                        treeNode = makeNode(tree, parentNode, tag, false);
                        XmlReader newReader = subReader.ReadSubtree();
                        newReader.ReadToDescendant("File");
                        readSubFolders(tree, newReader, treeNode);
                    }
                }
            }
        }

        /// <summary>
        /// A null parent adds the node at the top level; folders always get the open-folder image.
        /// </summary>
        private TreeNode makeNode(TreeView tree, TreeNode parent, LogModelNode tag, bool isFile)
        {
            TreeNode node = null;
            int img = isFile ? IMG_FILE : IMG_FOLDER_OPEN;
            if (parent == null)
                node = tree.Nodes.Add(tag.Name);
            else
                node = parent.Nodes.Add(tag.Name);

            node.Tag = tag;
            node.ImageIndex = img;
            node.SelectedImageIndex = img;
            return node;
        }

        /// <summary>
        /// Sends a request with a 60-second timeout and returns the trimmed body. Any exception,
        /// including a timeout or an HTTP error status thrown by GetResponse, is returned as its
        /// ToString text, so callers cannot tell an error from a body by type.
        /// </summary>
        private string ReadServerText(String url)
        {
            WebRequest HttpWReq = null;
            WebResponse HttpWResp = null;
            String r = "";
            try
            {
                HttpWReq = WebRequest.Create(url);
                ((HttpWebRequest)HttpWReq).UserAgent = "MatrixCore3.0 WinHTTP";
                HttpWReq.Timeout = 60000;
                HttpWResp = HttpWReq.GetResponse();

                using (Stream iStm = HttpWResp.GetResponseStream())
                {
                    using (StreamReader sreader = new StreamReader(iStm))
                    {
                        r = sreader.ReadToEnd();
                        sreader.Close();
                    }
                    iStm.Close();
                }

                if (r != null)
                {
                    return r.Trim();
                }
                else
                    return "";
            }
            catch (Exception e)
            {
                return e.ToString();
            }
            finally
            {
                HttpWReq = null;
                HttpWResp = null;
            }
        }

        /// <summary>
        /// read log file
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="url"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public string ReadFileText(TreeView tree, String url, int limitRows, LogModelNode tag)
        {
            try
            {

                ServiceURL = url;
                if (string.IsNullOrEmpty(ServiceURL))
                    return "URL is Empty";

                // update param
                url = ServiceURL + "?_WORK_TYPE_=LOGVIEW&CMD_TYPE=1&FILE_PATH={0}&LIMIT_ROWS={1}&SVR={2}";
                // EscapeDataString also escapes slashes, e.g. the path logs/a b.txt becomes
                // logs%2Fa%20b.txt.
                url = string.Format(url, URLEncode(tag.Path), limitRows, URLEncode(tag.Server));
                return ReadServerText(url);
            }
            catch (Exception e)
            {
                return e.ToString();
            }
        }


        /// <summary>
        /// Same request shape as ReadFileText, but with CMD_TYPE=2 and LIMIT_ROWS fixed at 0;
        /// returns the server's reply or the exception text.
        /// </summary>
        public string DeleteLogFile(String url, LogModelNode tag)
        {
            try
            {

                ServiceURL = url;
                if (string.IsNullOrEmpty(ServiceURL))
                    return "URL is Empty";

                // update param
                url = ServiceURL + "?_WORK_TYPE_=LOGVIEW&CMD_TYPE=2&FILE_PATH={0}&LIMIT_ROWS=0&SVR={1}";
                url = string.Format(url, URLEncode(tag.Path), URLEncode(tag.Server));
                return ReadServerText(url);
            }
            catch (Exception e)
            {
                return e.ToString();
            }
        }

        public static string URLEncode(string value)
        {
            // Null or empty becomes an empty parameter value instead of the ArgumentNullException
            // that EscapeDataString throws on null.
            if (string.IsNullOrEmpty(value))
                return "";

            return Uri.EscapeDataString(value);
        }

        /// <summary>
        /// Saves one server log to a local file the user picks, then opens Explorer on it. An
        /// existing file at that path is deleted first. A write error is thrown to the caller; only
        /// a failure to start Explorer is ignored.
        /// </summary>
        public void SaveServerLog(TreeView tree, LogModelNode tag, string baseURL)
        {
            try
            {
                SaveFileDialog fileSaver = new SaveFileDialog();
                fileSaver.Filter = "Text Files | *.txt";
                fileSaver.DefaultExt = "txt";
                fileSaver.FileName = tag.Name;

                if (fileSaver.ShowDialog() == DialogResult.OK)
                {
                    string filePath = fileSaver.FileName;
                    if (File.Exists(filePath))
                        File.Delete(filePath);

                    using (StreamWriter output = new StreamWriter(filePath))
                    {
                        // ReadFileText returns failures as text, so a failed request writes that
                        // exception text into the file.
                        output.Write(ReadFileText(tree, baseURL, 0, tag));
                    }

                    System.Diagnostics.Process.Start("explorer.exe", fileSaver.FileName);
                }

                fileSaver = null;
            }
            catch (System.ComponentModel.Win32Exception)
            { }
        }

        /// <summary>
        /// Writes every file in the tree under a MATRIX_SERVER_LOGS folder inside the chosen
        /// folder, recreating the tree's nesting. Every exception is swallowed, so a failure
        /// partway keeps the files written so far and shows nothing. Explorer opens on the chosen
        /// folder, not on the created subfolder.
        /// </summary>
        public void SaveServerLog(TreeView tree, string baseURL)
        {
            try
            {
                // An empty tree returns before any dialog is shown.
                if (tree.Nodes.Count == 0)
                {
                    return;
                }

                FolderBrowserDialog dialog = new FolderBrowserDialog();

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string rootPath = dialog.SelectedPath;
                    string destPath = "";
                    LogModelNode tag = null;

                    // make root folder
                    rootPath = Path.Combine(rootPath, "MATRIX_SERVER_LOGS");
                    if (!Directory.Exists(rootPath))
                        Directory.CreateDirectory(rootPath);
                    
                    // Top-level tags come from Server elements; any type other than File is
                    // handled as a folder.
                    foreach (TreeNode root in tree.Nodes)
                    {
                        tag = root.Tag as LogModelNode;
                        if (tag != null)
                        {
                            if (tag.Type == "File")
                            {
                                // A null result means the name resolved outside rootPath, so the
                                // node is skipped.
                                destPath = CombineInside(rootPath, tag.Name);
                                if (destPath == null)
                                    continue;
                                if (File.Exists(destPath))
                                    File.Delete(destPath);

                                using (StreamWriter output = new StreamWriter(destPath))
                                {
                                    output.Write(ReadFileText(tree, baseURL, 0, tag));
                                }
                            }
                            else
                            {
                                destPath = CombineInside(rootPath, tag.Name);
                                if (destPath == null)
                                    continue;
                                if (!Directory.Exists(destPath))
                                    Directory.CreateDirectory(destPath);

                                writeSubLogToFile(tree, root, baseURL, destPath);
                            }
                        }
                    }

                    System.Diagnostics.Process.Start("explorer.exe", dialog.SelectedPath);
                }
                dialog = null;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Recursive counterpart of the loop in SaveServerLog: each File node becomes a file in
        /// rootPath, and any other node becomes a subfolder that the call recurses into. Existing
        /// files are replaced and existing folders are reused.
        /// </summary>
        private void writeSubLogToFile(TreeView tree, TreeNode parentNode, string baseURL, string rootPath)
        {
            string destPath = "";
            LogModelNode tag = null;

            if (parentNode != null &&
                parentNode.Nodes != null)
            {
                foreach (TreeNode node in parentNode.Nodes)
                { 
                    tag = node.Tag as LogModelNode;
                    if (tag != null)
                    {
                        if (tag.Type == "File")
                        {
                            destPath = CombineInside(rootPath, tag.Name);
                            if (destPath == null)
                                continue;
                            if (File.Exists(destPath))
                                File.Delete(destPath);

                            using (StreamWriter output = new StreamWriter(destPath))
                            {
                                output.Write(ReadFileText(tree, baseURL, 0, tag));
                            }
                        }
                        else
                        {
                            destPath = CombineInside(rootPath, tag.Name);
                            if (destPath == null)
                                continue;
                            if (!Directory.Exists(destPath))
                                Directory.CreateDirectory(destPath);

                            writeSubLogToFile(tree, node, baseURL, destPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the resolved path only if it stays inside basePath, otherwise null. Both sides
        /// are normalized by GetFullPath and given one trailing separator before a case-insensitive
        /// prefix test. So for base C:\logs, the name a passes, ..\x (resolving to C:\x) fails, and
        /// ..\logsX fails because C:\logs\ is not a prefix of C:\logsX\.
        /// </summary>
        private static string CombineInside(string basePath, string name)
        {
            char[] seps = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string fullBase = Path.GetFullPath(basePath).TrimEnd(seps) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(basePath, name));
            if (!(full.TrimEnd(seps) + Path.DirectorySeparatorChar).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                return null;
            return full;
        }

        /// <summary>
        /// Delegates to DeleteLogFile, which already returns failures as text.
        /// </summary>
        public string DeleteServerLog(TreeView tree, LogModelNode tag, string baseURL)
        {
            try
            {
                return DeleteLogFile(baseURL, tag);
            }
            catch (Exception e)
            {
                return e.ToString();
            }
        }
    }


    /// <summary>
    /// tag object of the folder and file node
    /// </summary>
    public class LogModelNode
    {
        /// <summary>
        /// Values come from XML attributes and are read back when building requests and local
        /// paths; an attribute missing from the XML leaves its property null.
        /// </summary>
        public LogModelNode(string name, string type, string path, string server)
        {
            this.Name = name;
            this.Type = type;
            this.Path = path;
            this.Server = server;
        }

        public string Name { get; private set; }
        public string Type { get; private set; }
        public string Path { get; private set; }
        public string Server { get; private set; }

    }

}
