/*
 * Describes a named set of constant values from the API catalogue and offers them as completion
 * entries; APIDocument sorts these by name and finds them by exact name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ActiproSoftware.SyntaxEditor;

namespace iCanvasDesigner.Models.API
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Enumeration : ISupoortPromptMemberListService, IComparable
    {
        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public string Version { get; set; }

        [XmlAttribute()]
        public string Caption 
        {
            get 
            {
                // Without a set caption the last dot-separated part of Name is shown, e.g.
                // "x.y.Align" gives "Align"; Name must not be null here.
                if (string.IsNullOrEmpty(mCaption))
                {
                    string[] names = Name.Split('.');
                    return names[names.Length - 1];
                }
                else return mCaption;
            }
            set { mCaption = value; }
        }

        [XmlAttribute()]
        public string Description { get; set; }

        [XmlArray()]
        public List<EnumEntry> Entries { get; set; }

     

        public override string ToString()
        {
            return string.Format("[{0}] {1}", Name, Description);
        }

        public void FillPropptMemberList(IntelliPromptMemberList memberList)
        {
            memberList.Clear();
            try
            {
                if (Entries != null)
                {
                    foreach (EnumEntry entry in Entries)
                    {                        
                        memberList.Add(new IntelliPromptMemberListItem(string.Format("{0} : {1}", entry.getValue(), entry.Name), (int)IntelliPromptMemberListIconKind.Constant, entry.getValue(), string.Format(" {0} ", entry.getValue()), string.Format(" /*{0}*/", entry.Name),entry));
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
            if (Entries != null)
            {
                foreach (EnumEntry entry in Entries)
                {
                    if (entry.Name.Equals(name)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // obj must be an Enumeration with a Name; anything else leaves e null and the call
            // throws.
            Enumeration e = obj as Enumeration;
            return this.Name.CompareTo(e.Name);
        }
        private string mCaption = null;

    }
}
