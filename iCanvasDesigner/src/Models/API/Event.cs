/*
 * Describes a script event of an API class, with its parameters and methods, and fills completion
 * lists with the parameters. APIDocument finds events by name, exactly or by an underscore suffix,
 * and sorts them through CompareTo.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ActiproSoftware.SyntaxEditor;

namespace iCanvasDesigner.Models.API
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Event : ISupoortPromptMemberListService, IComparable
    {
        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public string Version { get; set; }

        [XmlAttribute()]
        public string Description { get; set; }

        [XmlAttribute()]
        public string TargetType { get; set; }

        [XmlArray()]
        public List<Param> Params { get; set; }

        [XmlArray()]
        public List<Method> Methods { get; set; }

        public void FillPropptMemberList(IntelliPromptMemberList memberList)
        {
            
            memberList.Clear();
            try
            {
                // Every parameter is offered as a read-write property whose description shows its
                // DataType and Description; on failure the error is logged and earlier entries
                // remain.
                if (this.Params != null)
                {
                    foreach (Param p in Params)
                    {
                        memberList.Add(new IntelliPromptMemberListItem(p.Name, (int)IntelliPromptMemberListIconKind.ReadWriteProperty, string.Format("({0}) {1}", p.DataType, p.Description), p.Name, "", p));
                    }
                }
            }
            catch (Exception ex)
            {
                iCANVAS.Common.LogManager.WriteLog("Enumeration.FillPropptMemberList", ex);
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
            // Only parameters count as members; the Methods list is not searched.
            if (Params != null)
            {
                foreach (Param p in Params)
                {
                    if (p.Name.Equals(name)) return true;
                }
            }
            return false;
        }

        public string getParamDataType(string name)
        {
            // Returns the DataType of the first parameter with exactly this name, or the empty
            // string when there is none.
            if (Params != null)
            {
                foreach (Param p in Params)
                {
                    if (p.Name.Equals(name)) return p.DataType;
                }
            }
            return "";
        }
        public override string ToString()
        {
            return string.Format("[{0}] {1}", Name, Description);
        }


        public int CompareTo(object obj)
        {
            // Orders by Name for List.Sort; obj must be a non-null Event.
            Event e = obj as Event;
            return this.Name.CompareTo(e.Name);
        }
    }
}
