#region System used namespace
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enDBType
	/// Oracle or Microsoft SQL DataBase System
	/// </summary>
	
	public enum enDBType {
		DBNONE = 0,
		BASE = DBNONE,
		DBOracle = 1,
		DBSQLServer = 2,
		/// <summary>
		/// Values are not sequential; sub-kinds of a family take two-digit codes (21, 22, 23, 28),
		/// so never renumber, as stored codes depend on them.
		/// </summary>
		DBSQLServer2005 = 21,
		DBAnalysisService = 22,
		DBSQLServer2008 = 23,
		DBSQLServer2008N = 28,
		DBODBC = 3,
		DBDB2 = 4,
		DBConnection = 5,
		DBMSAS = 6,
		DBTeradata = 7,
		DBUniSQL = 8,
		DBSybaseIQ = 9,
        /// <summary>
        /// 91 groups with Sybase IQ (9) by its leading digit, like the SQL Server variants under 2.
        /// </summary>
        DBSybaseASE = 91,
		DBSoha = 10,
		DBTibero = 11,
		DBAltibase = 13,
		DBSAP_BW = 12,
		DBMySQL = 14,
		DBMaria = 15,
		DBPostgreSQL = 31,
		DBPostgreSQLEDB = 36,
		DBVertica = 32,
		DBCISCO = 33,
		DBDBGreenplum = 34,
		DBInfiniFlux = 35,
		DBRedShift = 37,
		DBNetezza = 40,
		
		DBInformix = 41,
		DBAS400 = 42,
		DBISAS = 43,
		
		DBHive = 50,
		DBMonetDB = 51,
		DBVectorwise = 52,
		DBSplunk = 53,
		DBApacheDrill = 54,
		DBClouderaImpala = 55,
		DBHive2 = 56,
		DBIRIS = 57,
		DBPresto = 58,
		/// <summary>
		/// DBHANA, DBSAPBW and later start at 92 even though DBSAP_BW is 12; both names exist with
		/// separate codes.
		/// </summary>
		DBHANA = 92,
		DBSAPBW = 93,
        DBGoldilocks = 94,
        DBHiRDB = 95,
        DBSQream = 96,
        DBTeraONE = 97,
		// Spellings other parts use.
		Default = DBNONE, UNDEFINED = DBNONE,
		Oracle = DBOracle, ORACLE = DBOracle, Oralce = DBOracle, DB_ORACLE = DBOracle,
		OracleDevart = DBOracle, OracleODBC = DBOracle, OracleOleDB = DBOracle,
		MSSQL = DBSQLServer, DB_MSSQL = DBSQLServer, MSSQLODBC = DBSQLServer, MSSQLOleDB = DBSQLServer,
		SQLSERVER2008 = DBSQLServer2008, MSSQL_2008 = DBSQLServer2008N,
		DB2 = DBDB2, IBM_DB = DBDB2, IBM_DB_211 = DBDB2, DB2_400 = DBAS400,
		INFORMIX = DBInformix, Infomix = DBInformix, Infomix_11 = DBInformix,
		MySQL = DBMySQL, MYSQL = DBMySQL,
		MARIA = DBMaria, MARIADB = DBMaria, MariaDB = DBMaria, MariaDB10 = DBMaria,
		POSTGRESQL = DBPostgreSQL, POSTGRESS = DBPostgreSQL,
		SYBASE = DBSybaseASE,
		TIBERO = DBTibero,
		// Kinds the iCANVAS parts name that no member above stands for (each its own value, as they share switches with the others).
		SQLLite = 60, OLEDB = 61, MTXDB = 62, Base64 = 63, KINGBASE8 = 64, Bin4JDB = 65,
		// The iBIG query service (queries sent as XML to iBIGServiceURL), as the WPF query editor names it.
		QueryBigQuery = 98,
		// The same for 040's script generator, whose switch keeps these apart from MSSQL and SQLSERVER2008.
		CUBRID = 66, CASSANDRA = 67, SQLSERVER2000 = 68,
		// The designer's (036) spellings: OLE DB, and the result kinds of its repository schema lists and plain queries.
		OleDB = OLEDB, MartSchema = 69, SimpleDB = 70, Schematic = 71,
	}
}
