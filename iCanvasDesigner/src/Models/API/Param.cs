/*
 * Describes one parameter of a method or event; its element text may hold a code snippet that
 * completion inserts in place of the parameter name.
 */
using System;
using System.Xml.Serialization;
using System.Xml;

namespace iCanvasDesigner.Models.API
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Param
    {
        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public string DataType { get; set; }

        [XmlAttribute()]
        public string Description { get; set; }

        [XmlAttribute()]
        public bool ReadOnly { get; set; }

        [XmlText()]
        public string CodeSnippet { get; set; }

        public string getCodeSnippet(string text)
        {
            if (CodeSnippet == null) return "";
            string code = CodeSnippet.Trim();
            // Line breaks go through a marker so that "\r\n" becomes one break, not two; each
            // break is then followed by as many spaces as text has characters, so text "foo(a"
            // indents later lines by 5.
            code = code.Replace("\r\n", "<@r@>");
            code = code.Replace("\r", "<@r@>");
            code = code.Replace("\n", "<@r@>");
            string s = "";
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    s += " "; 
                }
            }

            code = code.Replace("<@r@>", "\r\n" + s);

            return code;
            
        }

        [XmlElement("")]
        public XmlCDataSection Code
        {
            get
            {
                return new XmlDocument().CreateCDataSection(CodeSnippet);
            }
            set
            {
                CodeSnippet = value.Value;
            }
        }

        public override string ToString()
        {
            return string.Format("[{0}] {1}", Name, Description);
        }
    }
}
