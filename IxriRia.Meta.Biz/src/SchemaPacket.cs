/*
 * Carries the identifying details of one schema object: DBMS code and SID, schema and entity
 * codes, source, parent, logical name, comment, type number and column data type. These sit on top
 * of the request keys inherited from TransPacket. The class only stores values, and nothing here
 * checks or links them to each other.
 */
using System;
using QueryBuilder.Diagram.Info;
using IxriRia.Meta.Doc;
using QueryBuilder.Diagram.Core;
using IxriRia.Meta.Const;
using IxriRia.Meta.Base;

namespace IxriRia.Meta.Biz
{
    public class SchemaPacket:TransPacket
    {
        /// <summary>
        /// NodeTagType and ColumnDataType start at their enums' default values until a caller sets
        /// them.
        /// </summary>
        enMetaType FNodeTagType;
            
        /// <summary>
        /// Starts false and changes only through the ServerTryed setter.
        /// </summary>
        bool serverTryed = false;

        /// <summary>
        /// The field is untyped, so readers must cast it to whatever object the caller stored.
        /// </summary>
        Object FSchemaInfo;

        /// <summary>
        /// The string fields start as empty strings, so their getters return "" rather than null
        /// unless a caller assigns null.
        /// </summary>
        String FEntiTyCode = "";
        String FTypeNo = "";
        String FDbmsCode = "";
        String FDbmsSID = "";
        String FSchemaCode = "";
        String FEntitySource = "";
        String FParetnEntityCode = "";
        String FEntityLogicalName = "";
        String FEntityComment = "";
        enDataType FDataType;

        public enMetaType NodeTagType
        {
            get { return this.FNodeTagType; }
            set { this.FNodeTagType = value; }
        }
        public Boolean ServerTryed
        {
            get { return this.serverTryed; }
            set { this.serverTryed = value; }
        }
        public enDataType ColumnDataType {
            get { return FDataType; }
            set { this.FDataType = value; }
        }

        public String EntityCode
        {
            get { return FEntiTyCode; }
            set { this.FEntiTyCode = value; }
        }        

        public String TypeNo
        {
            get { return FTypeNo; }
            set { this.FTypeNo = value; }
        } 

        public String DBMSCode
        {
            get { return FDbmsCode; }
            set { this.FDbmsCode = value; }
        }

        public String DBMSSID
        {
            get { return FDbmsSID; }
            set { this.FDbmsSID = value; }
        }

        public String SchemaCode
        {
            get { return FSchemaCode; }
            set { this.FSchemaCode = value; }
        }

        public String EntitySource
        {
            get  {return this.FEntitySource;  }
            set { this.FEntitySource = value; }
        }

        public String ParetnEntityCode
        {
            get { return this.FParetnEntityCode; }
            set { this.FParetnEntityCode = value; }
        }

        public String EntityLogicalName
        {
            get { return this.FEntityLogicalName; }
            set { this.FEntityLogicalName = value; }
        }

        public String EntityComment
        {
            get { return this.FEntityComment; }
            set { this.FEntityComment = value; }
        }

        public Object SchemaInfo
        {
            get { return this.FSchemaInfo; }
            set { this.FSchemaInfo = value; }
        }

        public SchemaPacket()
        {
        }
    }
}
