/*
 * Holds the state of a file dialog: the fixed list of namespace roots, the current namespace and a
 * recent-use history. The history is a FolderFileCollection stored as XML in a file named by
 * HistoryFileName under the Program Files folder, so HistoryFileName must be set before loading or
 * saving. DeserializeHistoryInfo replaces the in-memory history from that file.
 * SerializeHistoryInfo(files) appends entries and rewrites the file. RecentUsesFiles filters the
 * history by CurrentNamespace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.ZENRELIO.Core.Shell
{
    public class FileViewModel
    {
        /// <summary>
        /// One list instance is refilled on every NameSpaces read, so a list a caller kept from an
        /// earlier read is cleared and refilled as well.
        /// </summary>
        private List<FolderFileItem> _namespace = null;
        private FolderFileCollection _historyFiles = null;

        public string HistoryFileName { get; set; }

        public enFolderNamespace CurrentNamespace { get; set; }

        public enFileDialogType DialogType { get; set; }

        public FolderFileItem DefaultItem { get; set; }

        /// <summary>
        /// The namespaces the dialog offers, rebuilt on each read: the history, the local computer
        /// and the repository, the three that FolderFileItem has an icon for.
        /// </summary>
        public List<FolderFileItem> NameSpaces
        {
            get
            {
                _namespace.Clear();
                _namespace.Add(new FolderFileItem("History", enFolderNamespace.nsHistory, enResourceType.resNone));
                _namespace.Add(new FolderFileItem("My Computer", enFolderNamespace.nsLocalMyComputer, enResourceType.resNone));
                _namespace.Add(new FolderFileItem("Repository", enFolderNamespace.nsRepository, enResourceType.resNone));
                return _namespace;
            }
        }

        public List<FolderFileItem> RecentUsesFiles
        {
            get
            {
                List<FolderFileItem> files = new List<FolderFileItem>();
                foreach (FolderFileItem item in _historyFiles)
                {
                    // In the history view only files are listed; in any other view only folders
                    // recorded under that namespace. Example: with a.mtz and its folder both
                    // stored as nsRepository, nsHistory yields a.mtz, nsRepository yields the
                    // folder, and nsLocalMyComputer yields nothing.
                    if (this.CurrentNamespace == enFolderNamespace.nsHistory)
                    {
                        if (item.ResourceType == enResourceType.resFolder)
                            continue;
                    }
                    else
                    {
                        if (item.ResourceType != enResourceType.resFolder || item.Namespace != this.CurrentNamespace)
                            continue;
                    }

                    files.Add(item);
                }
                return files;
            }
        }
        
        public FileViewModel()
            : base()
        {
            _namespace = new List<FolderFileItem>();
            _historyFiles = new FolderFileCollection();
            
        }

        public void DeserializeHistoryInfo()
        {
            // A missing file or unreadable XML is swallowed and leaves the current history as it
            // was.
            try
            {
                string fullPath = string.Format(@"{0}\{1}",
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                    this.HistoryFileName);
                using (StreamReader sr = new StreamReader(fullPath))
                {
                    string sct = sr.ReadToEnd();

                    // An empty file also leaves the existing history in place.
                    if(!string.IsNullOrEmpty(sct))
                    {
                        MemoryStream mStream = new MemoryStream(Encoding.UTF8.GetBytes(sct));
                        
                        _historyFiles = mStream.DeserializeXml<FolderFileCollection>();

                    }
                }
            }
            catch
            {}
        }

        public void SerializeHistoryInfo()
        {
            // With no history nothing is written, so an existing file is kept rather than
            // overwritten with an empty list.
            if (0 < _historyFiles.Count)
            {
                string fullPath = string.Format(@"{0}\{1}", 
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                    this.HistoryFileName);
                using (FileStream fs = new FileStream(fullPath, FileMode.Create))
                {
                    _historyFiles.SerializeXml(fs);
                }
            }
        }

        public void SerializeHistoryInfo(FolderFileCollection files)
        {
            // Each file adds two entries, the file itself and its directory, both filed under
            // CurrentNamespace rather than the item's own Namespace; a repeated file is appended
            // again, not merged.
            foreach (FolderFileItem item in files)
            {
                FolderFileItem historyItem = new FolderFileItem(item.FullName, this.CurrentNamespace, item.ResourceType);
                // Code is copied from the source instead of keeping the full path the constructor
                // set; the folder entry below takes the file's ParentCode.
                historyItem.Code = item.Code;
                _historyFiles.Add(historyItem);

                string folderName = Path.GetDirectoryName(item.FullName);
                historyItem = new FolderFileItem(folderName, this.CurrentNamespace, enResourceType.resFolder);
                historyItem.Code = item.ParentCode;
                _historyFiles.Add(historyItem);

            }
            this.SerializeHistoryInfo();

        }

        /// <summary>
        /// Local computer items return at once, repository items become DefaultItem, and other
        /// namespaces leave DefaultItem unchanged.
        /// </summary>
        public void ShowOpenDialog(FolderFileItem item)
        {
            FolderFileEventArgs e = new FolderFileEventArgs();
            e.DialogType = enFileDialogType.enOpen;
            switch (item.Namespace)
            {
                case enFolderNamespace.nsLocalMyComputer:
                    return;
                case enFolderNamespace.nsRepository:
                    DefaultItem = item;
                    break;
            }

        }
        
    }
}
