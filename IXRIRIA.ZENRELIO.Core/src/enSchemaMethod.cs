#region System used namespace
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enSchemaMethod
	/// </summary>
	public enum enSchemaMethod {
		/// <summary>
		/// Composite loading is the third mode beyond the physical and logical ones.
		/// </summary>
		loadPhysical = 0,
		// The spellings of 040's SCHEMATYPE setting ("0", "1", "2").
		SchemaQuery = 0,
		Schema = 1,
		SchemaExecute = 2,
		loadLogical = 1,
		loadComposit = 2,
		// The spellings the query builder (028, 049) uses: the physical lists of the DBMS (JDBC agent),
		// the repository's meta objects, and meta tables with physical columns.
		MATRIXJDBC = loadPhysical,
		IXRIRIA = loadLogical,
		MATRIXExtension = loadComposit,
		ByLinkServer = loadPhysical,
		ByMatrixService = loadLogical,
		ByMatrixDynamic = loadComposit,
		// The spellings the WPF query editor (023, 024) uses: schemas of the DBMS through its library, or
		// held in the repository (another DBMS's catalogue, or a document store's).
		USE_LIB = loadPhysical,
		USE_ANOTHER_DBMS = loadLogical,
		SQL_MONGO = loadComposit,
		NONE = loadPhysical,
		ONLYDB = loadLogical,
		WITHTABLE = loadComposit,
		// Schemas read from the host's data source XML instead of the server.
		XML = 3,
		// The dataset manager's (006) spellings.
		TYPE_NONE = loadPhysical,
		TYPE_NOMAL = loadLogical,
		ALL = loadComposit,
		// The designer's (036) spellings: the DBMS's own catalogue (information schema), the repository's
		// meta objects, both; V1 is the older option under which the organisation is the whole dept path.
		System = loadPhysical,
		Metadata = loadLogical,
		All = loadComposit,
		QueryInformationSchema = loadPhysical,
		QueryMetaData = loadLogical,
		V1 = 4,
	}
}
