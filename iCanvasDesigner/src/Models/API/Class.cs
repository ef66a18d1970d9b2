/*
 * Describes one scriptable class of the API catalogue as read from XML, and turns it into
 * completion entries for the script editor. APIDocument owns these instances: after loading it
 * copies superclass members into them, and for "Name[]" types it may hand out a copy with IsArray
 * set. The member lookups match names exactly and return the first hit, with properties checked
 * before methods when a return type is resolved.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ActiproSoftware.SyntaxEditor;
using System.Xml;

namespace iCanvasDesigner.Models.API
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Class : ISupoortPromptMemberListService
    {
        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public string Version { get; set; }

        [XmlAttribute()]
        public string Caption { get; set; }

        public string getCaption()
        {
            // An empty Caption falls back to Name; otherwise each literal backslash-t pair (two
            // characters, not a tab) becomes two spaces.
            if (string.IsNullOrEmpty(Caption)) return Name;
            return Caption.Replace("\\t", "  ");
        }

        [XmlAttribute()]
        public string Description { get; set; }

        [XmlAttribute()]
        public string SuperClass { get; set; }

        [XmlArray()]
        public List<Propertie> Properties { get; set; }
        [XmlArray()]
        public List<Method> Methods { get; set; }
        [XmlArray()]
        public List<Event> Events { get; set; }

        public Method getMethod(string name)
        {
            if (this.Methods == null) return null;
            foreach (Method m in this.Methods)
            {
                if (m.Name.Equals(name)) return m;
            }
            return null;
        }

        /// <summary>
        /// Not stored in XML; APIDocument.getClass sets it for "Name[]" lookups, and it adds a
        /// length entry to the completion list.
        /// </summary>
        [XmlIgnore()]
        public bool IsArray { get; set; }

        public string getMemberReturnTypeName(string memberName)
        {
            // Properties win over methods of the same name. The empty string means no such member.
            if (Properties != null)
            {
                foreach (Propertie p in this.Properties)
                {
                    if (p.Name.Equals(memberName)) return p.DataType;
                }
            }


            if (Methods != null)
            {
                foreach (Method m in this.Methods)
                {
                    if (m.Name.Equals(memberName)) 
                        return m.DataType;                    
                }                
            }
            return "";
        }
        
        public void FillPropptMemberList(IntelliPromptMemberList memberList)
        {
            // The list is cleared first; if a later step throws, the error is logged and the
            // entries added so far remain.
            memberList.Clear();
            try
            {
                
                if (this.Methods != null)
                {
                    string arg = "";
                    string call = "";
                    string insertLua = "";
                    bool hasLambda = false;
                    foreach (Method m in this.Methods)
                    {
                        arg = "";
                        call = "";
                        insertLua = "";
                        hasLambda = false;

                        // Three strings are built per method: arg for the description, call for
                        // the shown text and insertLua for what completion inserts. A parameter
                        // with a code snippet puts the snippet into insertLua, indented by the
                        // width of the method name, "(" and the earlier arguments: a method foo
                        // with a plain parameter a and a snippet parameter cb gives call "a ,cb"
                        // and insertLua "a ," plus the snippet, whose later lines start with 5
                        // spaces, the length of "foo(a".
                        if (m.Params != null)
                        {
                            foreach (Param p in m.Params)
                            {
                                if (string.IsNullOrEmpty(p.CodeSnippet))
                                {
                                    if (string.IsNullOrEmpty(arg))
                                    {
                                        arg = p.DataType + " " + p.Name;
                                        call = p.Name;
                                        insertLua = p.Name;
                                    }
                                    else
                                    {
                                        arg = arg + "," + p.DataType + " " + p.Name;
                                        call = call + " ," + p.Name;
                                        insertLua = insertLua + " ," + p.Name;
                                    }
                                }
                                else
                                {
                                    hasLambda = true;
                                    if (string.IsNullOrEmpty(arg))
                                    {
                                        arg = p.DataType + " " + p.Name;
                                        call = p.Name;

                                        insertLua = p.getCodeSnippet(m.Name + "(" + insertLua);
                                    }
                                    else
                                    {
                                        arg = arg + "," + p.DataType + " " + p.Name;
                                        call = call + " ," + p.Name;

                                        insertLua = insertLua + " ," + p.getCodeSnippet(m.Name + "(" + insertLua);
                                    }
                                }
                            }
                        }
                        // The description reads "DataType Name(arg)", then, when a description
                        // exists, two spaces, a colon and the text.
                        string memberDesc = string.Format("{0} {1}({2}) {3}", m.DataType, m.Name, arg, string.IsNullOrEmpty(m.Description) ? "" : " : " + m.Description);
                        // The item arguments are the shown text, icon, description, text inserted
                        // before and after the caret, and the tag. A method without parameters
                        // inserts "Name()" whole; otherwise "Name(" goes before the caret and the
                        // arguments plus ")" after it, or ");" when any parameter had a snippet.
                        if (string.IsNullOrEmpty(call))
                            memberList.Add(new IntelliPromptMemberListItem(m.Name + "()", (int)IntelliPromptMemberListIconKind.Method, memberDesc, m.Name + "()", "", m));
                        else
                        {
                            if (hasLambda)
                            {
                                memberList.Add(new IntelliPromptMemberListItem(m.Name + "(" + call + ")", (int)IntelliPromptMemberListIconKind.Method, memberDesc, m.Name + "(", insertLua + ");", m));
                            }
                            else
                            {
                                memberList.Add(new IntelliPromptMemberListItem(m.Name + "(" + call + ")", (int)IntelliPromptMemberListIconKind.Method, memberDesc, m.Name + "(", insertLua + ")", m));
                            }
                        }
                    }
                }

                // Array types get an extra read-write "length" entry ahead of the class's own
                // properties.
                if (IsArray)
                {
                    Propertie p = new Propertie() { DataType = "int", Description = "Sets or returns the number of elements in an array.", Name = "length", ReadOnly = false };
                    if (p.ReadOnly) memberList.Add(new IntelliPromptMemberListItem(p.Name, (int)IntelliPromptMemberListIconKind.ReadOnlyProperty, string.Format("({0}) {1}", p.DataType, p.Description), p.Name, "", p));
                    else memberList.Add(new IntelliPromptMemberListItem(p.Name, (int)IntelliPromptMemberListIconKind.ReadWriteProperty, string.Format("({0}) {1}", p.DataType, p.Description), p.Name, "", p));
                }

                if (this.Properties != null)
                {
                    foreach (Propertie p in this.Properties)
                    {
                        if (p.ReadOnly) memberList.Add(new IntelliPromptMemberListItem(p.Name, (int)IntelliPromptMemberListIconKind.ReadOnlyProperty, string.Format("({0}) {1}", p.DataType, p.Description), p.Name, "", p));
                        else memberList.Add(new IntelliPromptMemberListItem(p.Name, (int)IntelliPromptMemberListIconKind.ReadWriteProperty, string.Format("({0}) {1}", p.DataType, p.Description), p.Name, "", p));
                    }
                }

                // Events are not listed for the class named Matrix. For other classes each event
                // inserts a handler skeleton, "Name = function(s, e){" and a newline before the
                // caret and a newline plus "};" after it, and its description lists the parameter
                // names after "e = ".
                if (this.Name != "Matrix")
                {
                    if (Events != null)
                    {
                        foreach (Event m in Events)
                        {
                            string arg = "";
                            string call = "";
                            if (m.Params != null)
                            {
                                foreach (Param p in m.Params)
                                {
                                    if (string.IsNullOrEmpty(arg))
                                    {
                                        arg = p.DataType + " " + p.Name;
                                        call = p.Name;
                                    }
                                    else
                                    {
                                        arg = arg + "," + p.DataType + " " + p.Name;
                                        call = call + "," + p.Name;
                                    }
                                }
                            }
                            string memberDesc = string.Format("{0}(s, e = {1}) {2}", m.Name, call, string.IsNullOrEmpty(m.Description) ? "" : " : " + m.Description);
                            memberList.Add(new IntelliPromptMemberListItem(m.Name, (int)IntelliPromptMemberListIconKind.Event, memberDesc, m.Name + " = function(s, e){\n", "\n};", m));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Class.FillPropptMemberList", ex);
            }
        }

        /// <summary>
        /// Determines whether the specified name has member.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if the specified name has member; otherwise, <c>false</c>.
        /// </returns>
        public bool HasMember(string name)
        {
            // Exact, case-sensitive match against methods, then properties, then events; inherited
            // members count once they have been copied in at load.
            if (Methods != null)
            {
                foreach (Method m in Methods)
                {
                    if (m.Name.Equals(name)) return true;
                }
            }

            if (Properties != null)
            {
                foreach (Propertie p in Properties)
                {
                    if (p.Name.Equals(name)) return true;
                }
            }

            if (Events != null)
            {
                foreach (Event e in Events)
                {
                    if (e.Name.Equals(name)) return true;
                }
            }
            return false;
        }




        public override string ToString()
        {
            return string.Format("[{0}] {1}", Name, Description);
        }
    }
}
