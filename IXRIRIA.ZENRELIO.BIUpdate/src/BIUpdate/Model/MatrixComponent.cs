/*
 * Holds one component entry from an installer manifest, filled by SetCompValues from the
 * attributes of a single XML element. Each attribute is matched by exact, case-sensitive name and
 * stored as a string, except dir, which becomes an int. Attributes with other names are ignored,
 * and a field whose attribute is absent keeps its previous value.
 */
using System.Xml;

namespace IXRIRIA.ZENRELIO.BIUpdate.Model
{
    public class MatrixComponent
    {
        public string SrcFile;
        public string File;
        public string Ver;
        /// <summary>
        /// Set from the dir attribute through Convert.ToInt32, so a non-numeric value throws a
        /// FormatException out of SetCompValues after earlier attributes have already been
        /// assigned.
        /// </summary>
        public int Dir;
        public string Reg;
        public string Path;
        public string ModifyTime;
        public string Cmd;
        public string Exec;
        public string NoWait;
        public string Del;
        public string TargetPath;
        public string Shared;
        public string Clsid;
        public string HashCode;

        /// <summary>
        /// Walks the attributes in document order. The node must have an Attributes collection, so
        /// a node without one, such as an XML comment, throws on the first line of the loop.
        /// </summary>
        public void SetCompValues(XmlNode cNode)
        {
            for (int j = 0; j < cNode.Attributes.Count; j++)
            {
                string key = cNode.Attributes[j].Name;
                string value = cNode.Attributes[j].Value;
                if (key == "srcfile")
                {
                    this.SrcFile = value;
                }
                else if (key == "file")
                {
                    this.File = value;
                }
                else if (key == "ver")
                {
                    this.Ver = value;
                }
                else if (key == "dir")
                {
                    this.Dir = System.Convert.ToInt32(value);
                }
                else if (key == "reg")
                {
                    this.Reg = value;
                }
                else if (key == "path")
                {
                    this.Path = value;
                }
                else if (key == "modifyTime")
                {
                    this.ModifyTime = value;
                }
                else if (key == "cmd")
                {
                    this.Cmd = value;
                }
                else if (key == "exec")
                {
                    this.Exec = value;
                }
                else if (key == "nowait")
                {
                    this.NoWait = value;
                }
                else if (key == "del")
                {
                    this.Del = value;
                }
                else if (key == "shared")
                {
                    this.Shared = value;
                }
                else if (key == "classname")
                {
                    // The classname attribute fills Clsid.
                    this.Clsid = value;
                }
                else if (key == "MD5")
                {
                    this.HashCode = value;
                }
            }
        }
    }
}
