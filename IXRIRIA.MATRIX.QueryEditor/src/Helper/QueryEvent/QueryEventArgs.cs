/*
 * Carries the data for a query editor event: an event type, an optional tag, the identity of a
 * database, a tab header, a data source code and a data-only flag. The constructors build on one
 * another, so each overload sets only its own extra fields and leaves the event type to the
 * single-argument one. Fields that are not passed keep their defaults: NONE, UNDEFINED, empty
 * strings, a null tag and false.
 */
namespace IXRIRIA.MATRIX.QueryEditor.Helper.QueryEvent
{
	using System;
	
	using IXRIRIA.ZENRELIO.Core;
	
	public class QueryEventArgs : EventArgs
	{
		/// <summary>
		/// Typed as object so any payload fits; the string overload stores its string here, and Tag
		/// can still be replaced after construction.
		/// </summary>
		private object oTag = null;
		
		private QueryEventType eventType = QueryEventType.NONE;
		
		private enDBType dbType = enDBType.UNDEFINED;
		private string strDBCode = string.Empty;
		private string strDBName = string.Empty;
		private string strDBOID = string.Empty;
		private string strDBSID = string.Empty;
		private string strTabHeader = string.Empty;
		private string strDataSourceCode = string.Empty;
		private bool isDataOnly = false;
		
		public QueryEventArgs()
		{
		}
		
		public QueryEventArgs(QueryEventType eventType) : this()
		{
			this.eventType = eventType;
		}
		
		public QueryEventArgs(QueryEventType eventType, string tag) : this(eventType)
		{
			oTag = tag;
		}
		
		/// <summary>
		/// The event type and database fields have no setters, so they are fixed once this or a
		/// longer overload has run.
		/// </summary>
		public QueryEventArgs(QueryEventType eventType, enDBType dbType, string dbCode, string dbName, string dbOID, string dbSID) : this(eventType)
		{
			this.dbType = dbType;
			strDBCode = dbCode;
			strDBName = dbName;
			strDBOID = dbOID;
			strDBSID = dbSID;
		}
		
		public QueryEventArgs(QueryEventType eventType, object tag, enDBType dbType, string dbCode, string dbName, string dbOID, string dbSID) : this(eventType, dbType, dbCode, dbName, dbOID, dbSID)
		{
			oTag = tag;
		}

        public QueryEventArgs(QueryEventType eventType, object tag, enDBType dbType, string dbCode, string dbName, string dbOID, string dbSID, string dataSourceCode)
            : this(eventType, tag, dbType, dbCode, dbName, dbOID, dbSID)
        {
            strDataSourceCode = dataSourceCode;
        }

		public object Tag
		{
			get { return oTag; }
			set { oTag = value; }
		}
		
		public QueryEventType EventType
		{
			get { return eventType; }
		}
		
		public enDBType DBType
		{
			get { return dbType; }
		}
		
		public string DBCode
		{
			get { return strDBCode; }
		}

        public string DBName
		{
			get { return strDBName; }
		}
		
		public string DBOID
		{
			get { return strDBOID; }
		}
		
		public string DBSID
		{
			get { return strDBSID; }
		}
		
		/// <summary>
		/// Unlike the database fields, the last three properties can be set after construction, and
		/// TabHeader and IsDataOnly have no constructor parameter at all.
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

        public bool IsDataOnly
        {
            get { return isDataOnly; }
            set { isDataOnly = value; }
        }
	}
}
