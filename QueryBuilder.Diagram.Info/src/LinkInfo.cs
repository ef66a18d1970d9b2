/*
 * Models one join between two table fields: its two ends, the table and field codes of each end,
 * the comparison operator, the join type, SQL text and the drawn connection. InitLink registers
 * the link with both fields, both owning tables and both field shapes, so a fully built link can
 * be reached from either end. The codes are stored apart from the field references because ReadXml
 * restores only the codes and leaves From and To unset until InitLink runs. SwapFromTo reverses
 * the direction in place, and the link writes and reads itself as XML attributes.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using QB.Diagramming.Core;

namespace QueryBuilder.Diagram.Info
{
    [Serializable]
    public class LinkInfo : InfoBase
    {
        private string mFromTableCode;
        private string mFromFieldCode;
        private string mToTableCode;
        private string mToFieldCode;
        private string mSQL;

        private TableFieldInfo mFrom;
        private TableFieldInfo mTo;

        private string mOperator;
        private enJoinType mJoinType;
        private LinkConnection mConnection;

        ~LinkInfo()
        {
            mFrom = null;
            mTo = null;
            mConnection = null;
            mFromTableCode = null;
            mFromFieldCode = null;
            mToTableCode = null;
            mToFieldCode = null;
        }

        /// <summary>
        /// Browsable(false) hides the codes, ends and connection from a PropertyGrid, while
        /// Operator, JoinType, FromTableName, ToTableName and SQL stay listed there.
        /// </summary>
        [Browsable(false)]
        public string FromTableCode
        {
            get
            {
                return mFromTableCode;
            }
        }
        [Browsable(false)]
        public string FromFieldCode
        {
            get
            {
                return mFromFieldCode;
            }
        }
        [Browsable(false)]
        public string ToTableCode
        {
            get
            {
                return mToTableCode;
            }
        }
        [Browsable(false)]
        public string ToFieldCode
        {
            get
            {
                return mToFieldCode;
            }
        }
        [Browsable(false)]
        public LinkConnection Connection
        {
            get
            {
                return mConnection;
            }
            set
            {
                mConnection = value;
            }
        }
        [Browsable(false)]
        public TableFieldInfo From
        {
            get
            {
                return mFrom;
            }
        }
        [Browsable(false)]
        public TableFieldInfo To
        {
            get
            {
                return mTo;
            }
        }
        public string Operator
        {
            get
            {
                return mOperator;
            }
            set
            {
                mOperator = value;
            }
        }
        public enJoinType JoinType
        {
            get
            {
                return mJoinType;
            }
            set
            {
                mJoinType = value;
            }
        }
        public string FromTableName
        {
            get
            {
                // Needs From and its Parent to be set, which holds only after InitLink has run.
                return mFrom.Parent.Name;
            }
        }
        public string ToTableName
        {
            get
            {
                return mTo.Parent.Name;
            }
        }
        public string SQL
        {
            get
            {
                return mSQL;
            }
            set { 
                mSQL=value;
            }
        }

        public TableFieldInfo GetTarget(TableFieldInfo source)
        {
            // Any source other than From, including null or a field on neither end, yields From;
            // passing the From field returns To.
            return mFrom == source ? mTo : mFrom;
        }
        public LinkInfo()
        {
            mJoinType = enJoinType.inner;
        }

        public LinkInfo(TableFieldInfo from, TableFieldInfo to)
        {
            mJoinType = enJoinType.inner;
            // Name and Code join the two field codes, so fields coded A1 and B2 give LNKA1B2.
            this.Name = string.Format("LNK{0}{1}", from.Code, to.Code);
            this.Code = string.Format("LNK{0}{1}", from.Code, to.Code);
            Operator = "=" ;
            InitLink(from, to);
        }

        public LinkInfo(TableFieldInfo from, TableFieldInfo to, enJoinType join, bool init)
        {
            mJoinType = join;
            this.Name = string.Format("LNK{0}{1}", from.Code, to.Code);
            this.Code = string.Format("LNK{0}{1}", from.Code, to.Code);
            Operator = "=";
            // With init false the link gets its names but no ends: From and To stay null and
            // nothing is registered until InitLink is called.
            if (init)
            {
                InitLink(from, to);
            }   
        }

        public void InitLink(TableFieldInfo from, TableFieldInfo to)
        {
            // Ends are stored before CreateConnector runs, so the shapes receive a link whose From
            // and To are already set; both fields, their tables and their shapes must be non-null.
            mFrom = from;
            mTo = to;
            from.Links.Add(this);
            from.Parent.Links.Add(this);
            to.Links.Add(this);
            to.Parent.Links.Add(this);
            mFromTableCode = from.Parent.Code;
            mFromFieldCode = from.Code;
            mToTableCode = to.Parent.Code;
            mToFieldCode = to.Code;

            
            from.Shape.CreateConnector(this);
            to.Shape.CreateConnector(this);
        }

        public void SwapFromTo(enJoinType t)
        {
            // Swaps the field references and the cached codes together so they keep describing the
            // same ends; Connection is left as is, and the join type becomes t instead of being
            // derived from the old one.
            TableFieldInfo Node1 = this.mFrom;
            this.mFrom = this.mTo;
            this.mTo = Node1;
            String Temp;
            Temp = this.mFromTableCode;
            this.mFromTableCode = this.mToTableCode;
            this.mToTableCode = Temp;
		    Temp = this.mFromFieldCode;
            this.mFromFieldCode = this.mToFieldCode;
            this.mToFieldCode = Temp;
            this.JoinType = t;
        }

        #region IXmlSerializable 成员

        public override XmlSchema GetSchema()
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            string sch = string.Empty;
            this.mFromTableCode = reader.GetAttribute("FromTableCode");
            this.mFromFieldCode = reader.GetAttribute("FromFieldCode");
            this.mToTableCode = reader.GetAttribute("ToTableCode");
            this.mToFieldCode = reader.GetAttribute("ToFieldCode");
            this.mOperator = reader.GetAttribute("Operator");
            // Enum.Parse throws when the JoinType attribute is missing or names no enJoinType
            // member, so every stored link needs it.
            this.mJoinType = (enJoinType)Enum.Parse(typeof(enJoinType), reader.GetAttribute("JoinType"));
            this.mSQL = reader.GetAttribute("SQL");

            // Advances the reader past the current node once the attributes are taken.
            reader.Read();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            // Codes are written from the live From and To fields, not the cached strings, so both
            // ends must be set before saving.
            writer.WriteAttributeString("FromTableCode", this.From.Parent.Code);
            writer.WriteAttributeString("FromFieldCode", this.From.Code);
            writer.WriteAttributeString("ToTableCode", this.To.Parent.Code);
            writer.WriteAttributeString("ToFieldCode", this.To.Code);
            writer.WriteAttributeString("Operator", this.Operator);
            writer.WriteAttributeString("JoinType", this.JoinType.ToString());
            writer.WriteAttributeString("SQL", this.mSQL);
        }

        #endregion
    }
}
