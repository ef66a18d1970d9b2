/*
 * Describes one method of an API class, with its name, return DataType, parameters and optional
 * example, and builds the HTML tooltip text shown for it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections.Specialized;

namespace iCanvasDesigner.Models.API
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Method : IComparable
    {
        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public string Version { get; set; }

        [XmlAttribute()]
        public string Description { get; set; }

        [XmlArray()]
        public List<Param> Params { get; set; }

        [XmlAttribute()]
        public string DataType { get; set; }

        [XmlElement()]
        public string Example { get; set; }

        [XmlAttribute()]
        public string TargetEvent { get; set; }


        public StringCollection getMethodParams()
        {
            StringCollection sc = new StringCollection();
            string args = "";
            string param = "";
            if (this.Params != null)
            {
                // The tooltip is one HTML string in a one-item collection. For int add(int a, int
                // b) the first line is "int <b>add</b>(<b>int a</b>, <b>int b</b>)" followed by
                // the description; a Parameters section with one indented line per parameter
                // follows when there are any, and the Example text is appended as it is.
                foreach (Param p in this.Params)
                {
                    if (string.IsNullOrEmpty(args))
                        args = "<b>" + p.DataType + " " + p.Name + "</b>";
                    else
                        args += ", <b>" + p.DataType + " " + p.Name + "</b>";

                    param += "<br />&nbsp;&nbsp;&nbsp;&nbsp; <b>" + p.Name + "</b> : " + p.Description;
                }
            }
            
            string message = "" + this.DataType + " <b>" + this.Name + "</b>(" + args + ")<br />" + this.Description;
            if (!string.IsNullOrEmpty(param))
            {
                message += "<br /><br /><b>Parameters</b>" + param;
            }

            if (!string.IsNullOrEmpty(Example))
            {
                message += "<br /><b>Example</b>" + Example;
            }
            sc.Add(message);
            return sc;
            
        }
        public override string ToString()
        {
            return string.Format("[{0}] {1}", Name, Description);
        }


        public int CompareTo(object obj)
        {            
            // Orders by Name for List.Sort; obj must be a non-null Method.
            Method m = obj as Method;
            return this.Name.CompareTo(m.Name);
        }
    }
}
