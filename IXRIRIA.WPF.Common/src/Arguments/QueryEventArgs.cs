/*
 * Carries the details of a query-tab event: the event kind, an optional tag, a database identity
 * (type, code, name, OID, SID) and a data-source code. Constructors chain from the parameterless
 * one upward, each adding fields, so any field not supplied keeps its default. Event kind and
 * database identity are fixed once built, while tag, tab header, data-source code and data-only
 * flag stay writable.
 */
using System;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.ZENRELIO.Core;

namespace IXRIRIA.WPF.Common.Arguments
{
    /// <summary>
    /// QE Tab에서 사용하는 이벤트에 대한 매개 변수 정보를 가지고 있는 클래스입니다.
    /// </summary>
    public class QueryEventArgs : EventArgs
    {
        /// <summary>
        /// These defaults hold whenever no constructor sets the field: no tag, event kind NONE,
        /// database type BASE, empty strings and a false data-only flag.
        /// </summary>
        private object oTag = null;
        private QueryEventType eventType = QueryEventType.NONE;
        private enDBType dbType = enDBType.BASE;
        private string strDBCode = string.Empty;
        private string strDBName = string.Empty;
        private string strDBOID = string.Empty;
        private string strDBSID = string.Empty;
        private string strTabHeader = string.Empty;
        private string strDataSourceCode = string.Empty;
        private Boolean isDataOnly = false;

        public QueryEventArgs() : base()
        {

        }
        public QueryEventArgs(QueryEventType eventType)
            : this()
        {
            this.eventType = eventType;
        }

        /// <summary>
        /// The string tag goes into the object-typed field, so Tag hands it back as an object.
        /// </summary>
        public QueryEventArgs(QueryEventType eventType, string tag)
            : this(eventType)
        {
            this.oTag = tag;
        }

        /// <summary>
        /// Arguments are assigned without null checks, so a null string replaces the empty default.
        /// </summary>
        public QueryEventArgs(QueryEventType eventType, enDBType dbType, string dbCode, string dbName, string dbOID, string dbSID)
            : this(eventType)
        {
            this.dbType = dbType;
            this.strDBCode = dbCode;
            this.strDBName = dbName;
            this.strDBOID = dbOID;
            this.strDBSID = dbSID;
        }

        public QueryEventArgs(QueryEventType eventType, object tag, enDBType dbType, string dbCode, string dbName, string dbOID, string dbSID)
            : this(eventType, dbType, dbCode, dbName, dbOID, dbSID)
        {
            this.oTag = tag;
        }


        /// <summary>
        /// Runs the seven-argument constructor first, which runs the database constructor and then
        /// sets the tag, before the data-source code is stored.
        /// </summary>
        public QueryEventArgs(QueryEventType eventType, object tag, enDBType dbType, string dbCode, string dbName, string dbOID, string dbSID,string dataSourceCode)
            : this(eventType, tag, dbType, dbCode, dbName, dbOID, dbSID)
        {
            this.strDataSourceCode = dataSourceCode;
        }

        public object Tag
        {
            set { oTag = value; }
            get { return oTag; }
        }

        public QueryEventType EventType
        {
            get { return this.eventType; }
        }

        public enDBType DBType
        {
            get { return this.dbType; }
        }

        public string DBCode
        {
            get { return this.strDBCode; }
        }

        public string DBName
        {
            get { return this.strDBName; }
        }

        public string DBOID
        {
            get { return this.strDBOID; }
        }

        public string DBSID
        {
            get { return  this.strDBSID; }
        }

        /// <summary>
        /// No constructor sets the header, so it stays empty until assigned.
        /// </summary>
        public string TabHeader
        {
            get { return strTabHeader; }
            set { strTabHeader = value; }
        }

        public string DataSourceCode
        {
            get { return strDataSourceCode; }
            set { strDataSourceCode = value; }
        }

        public Boolean IsDataOnly
        {
            get { return isDataOnly; }
            set { isDataOnly = value; }
        }
    }
}
