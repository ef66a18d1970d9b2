/*
 * Turns a semicolon-separated pattern such as "*.xml;*.txt" into a set of lowercase extensions,
 * then uses that set to test file names and to strip or append extensions. Assigning FilterValue
 * rebuilds the set and a match-all flag, so it has to happen before the three query methods are
 * used.
 */
using System;
using System.Collections.Generic;

namespace iCANVAS.Dialog.Biz
{
    public class FileFilterNode
    {
        #region 생성자 / 소멸자    
        public FileFilterNode() { }
        public FileFilterNode(string text, string value)
        {
            FilterText = text;
            FilterValue = value;
        }
        #endregion

        #region Properties
        public string FilterText { get; set; }
        private string mFilterValue;
        /// <summary>
        /// Set when any entry ends in ".*"; it then takes precedence over the extension set in all
        /// three query methods.
        /// </summary>
        private bool mIsAll = false;
        /// <summary>
        /// Maps each lowercase extension, dot included, to the first pattern entry that produced
        /// it; null when FilterValue is null or empty.
        /// </summary>
        private Dictionary<string, string> mFilterEnries;
        public string FilterValue
        {
            get { return mFilterValue; }
            set
            {
                mIsAll = false;
                mFilterValue = value;
                if (!string.IsNullOrEmpty(mFilterValue))
                {
                    mFilterEnries = new Dictionary<string, string>();
                    string ext;
                    string[] exts = mFilterValue.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string tx in exts)
                    {
                        if(tx.EndsWith(".*"))
                        {
                            mIsAll = true;
                            break;
                        }
                        if (tx.IndexOf('.') >= 0)
                        {
                            // Keeps the text from the last dot, lowercased: "*.tar.GZ" yields
                            // ".gz". Entries without a dot are skipped, and a repeated extension
                            // keeps its first entry.
                            ext = tx.Substring(tx.LastIndexOf('.')).ToLower();
                            if (!mFilterEnries.ContainsKey(ext))
                            {
                                mFilterEnries.Add(ext, tx);
                            }
                        }
                    }
                }
                else
                {
                    mFilterEnries = null;
                }
            }
        }
        #endregion

        public bool IsAvaliable(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return false;
            else if (mIsAll) return true;
            else
            {
                // A dotless name looks up the empty string, which never matches because every
                // stored key starts with a dot.
                string ext = fileName.IndexOf('.') >= 0 ? fileName.Substring(fileName.LastIndexOf('.')).ToLower() : "";
                return mFilterEnries.ContainsKey(ext);
            }
        }

        /// <summary>
        /// Strips the extension only when the filter accepts it: with ".txt" in the set,
        /// "Notes.TXT" becomes "Notes" while "a.doc" comes back unchanged.
        /// </summary>
        public string RemoveFileExtention(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return fileName;
            else if (mIsAll)
            {
                // A dotless name is returned as is, since LastIndexOf would give -1 and Substring
                // would throw.
                if (fileName.IndexOf('.') < 0) return fileName;
                return fileName.Substring(0, fileName.LastIndexOf('.'));
                
            }
            else
            {
                string ext = fileName.IndexOf('.') >= 0 ? fileName.Substring(fileName.LastIndexOf('.')).ToLower() : "";
                if (mFilterEnries.ContainsKey(ext))
                {
                    return fileName.Substring(0, fileName.LastIndexOf('.'));
                }
                else return fileName;
            }
        }

        /// <summary>
        /// Adds an extension only to a dotless name; names already containing a dot, and every name
        /// under match-all, are returned unchanged.
        /// </summary>
        public string AddFileExtention(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return fileName;
            else if (mIsAll)
            {
                return fileName;
            }
            else
            {
                string ext = fileName.IndexOf('.') >= 0 ? fileName.Substring(fileName.LastIndexOf('.')).ToLower() : "";
                if (string.IsNullOrEmpty(ext))
                {
                    if (!string.IsNullOrEmpty(mFilterValue))
                    {
                        // Re-splits the raw text instead of using the dictionary so written order
                        // decides: with "*.Xml;*.txt", "report" becomes "report.xml".
                        string[] exts = mFilterValue.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string tx in exts)
                        {
                            if (tx.EndsWith(".*"))
                            {
                                continue;
                            }
                            if (tx.IndexOf('.') >= 0)
                            {
                                string bx = tx.Substring(tx.LastIndexOf('.')).ToLower();
                                return fileName + bx;
                            }
                        }
                    }
                }
                return fileName;
            }

        }
    }
}
