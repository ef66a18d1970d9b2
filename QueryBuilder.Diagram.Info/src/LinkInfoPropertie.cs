/*
 * Wraps a LinkInfo so its operator and join type can be edited and its ends shown as
 * "Table.Field". Setters write through to the LinkInfo only when the new value differs, then
 * notify the diagram control if one was given. A join type change is also copied to every link of
 * the From table whose target table code matches this link's, and both tables' shapes refresh
 * their links.
 */
using System;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// Editable view of a link. The control is notified only when a value really changes.
    /// </summary>
    public class LinkInfoPropertie
    {
        LinkInfo Link = null;
        IDiagramControl diagramControl = null;
        /// <summary>
        /// ctl may be null; edits are then applied without any notification.
        /// </summary>
        public LinkInfoPropertie(IDiagramControl ctl, LinkInfo info)
        {
            Link = info;
            this.diagramControl = ctl;
        }
        /// <summary>The link this view edits.</summary>
        public LinkInfo getLink()
        {
            return Link;
        }

        public string Operator
        {
            get { return Link.Operator; }
            set
            {
                // Uses string equality, so setting the same text again changes nothing and sends
                // no notification.
                if (Link.Operator != value)
                {
                    Link.Operator = value;
                    if (this.diagramControl != null)
                    {
                        this.diagramControl.NotifyOnJoinPropertyChanged();
                    }
                }
            }
        }
        public enJoinType JoinType
        {
            get { return Link.JoinType; }
            set
            {
                if (Link.JoinType != value)
                {
                    Link.JoinType = value;
                    //同步所有的关系
                    foreach (LinkInfo info in Link.From.Parent.Links)
                    {
                        if (info.ToTableCode == Link.ToTableCode)
                        {
                            info.JoinType = value;
                            // Exceptions from either refresh are ignored, so the loop continues
                            // and the control is still notified.
                            try
                            {
                                info.From.Parent.Shape.UpdateLinks();
                                info.To.Parent.Shape.UpdateLinks();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    if (this.diagramControl != null)
                    {
                        this.diagramControl.NotifyOnJoinPropertyChanged();
                    }
                }
            }
        }
        public string From
        {
            // Shown as "Table.Field".
            get { return string.Format("{0}.{1}", Link.From.Parent.Name, Link.From.Name); }
        }
        public string To
        {
            get { return string.Format("{0}.{1}", Link.To.Parent.Name, Link.To.Name); }
        }
    }
}
