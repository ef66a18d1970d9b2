/*
 * Wraps the LinkInfo taken from a LinkInfoPropertie and exposes its operator, join type and
 * endpoints as properties. Setting the join type also copies it to the source table's other links
 * that point to the same target table.
 */
using System.ComponentModel;
using QueryBuilder.Diagram.Info;

namespace IxriRia.Meta.UserControl
{
    public class LinkInfoPropertieEx
    {
        LinkInfo Link;
        public LinkInfoPropertieEx(LinkInfoPropertie prop)
        {
            Link = prop.getLink();
            // When the property object has no link, an empty LinkInfo is used instead, so Operator
            // still has an object to read and write.
            if (Link == null) Link = new LinkInfo();
        }

        /// <summary>
        /// LinkInfoOperatorEditor is attached as the type converter for this string value.
        /// </summary>
        [TypeConverter(typeof(LinkInfoOperatorEditor))]
        public string Operator
        {
            get
            {
                return Link.Operator;
            }
            set
            {
                Link.Operator = value;
            }
        }

        public enJoinType JoinType
        {
            get
            {
                return Link.JoinType;
            }
            set
            {
                Link.JoinType = value;
                // If two links from the source table both have the same ToTableCode, both get the
                // new join type. The loop also revisits Link itself.
                foreach (LinkInfo lst in Link.From.Parent.Links)
                {
                    if (lst.ToTableCode == Link.ToTableCode)
                    {
                        lst.JoinType = value;
                    }
                }
            }
        }
        public string From
        {
            get
            {
                // Built as table.column from the source column's parent name and its own name.
                return string.Format("{0}.{1}",Link.From.Parent.Name,Link.From.Name);
            }
        }
        public string To
        {
            get
            {
                return string.Format("{0}.{1}", Link.To.Parent.Name, Link.To.Name);
            }
        }

    }
}
