/*
 * Kinds of database and metadata objects that a schema tree can hold.
 */
#region System used namespace
#endregion

namespace IXRIRIA.ZENRELIO.Core {
	/// <summary>
	/// enTableObjectTypes
	/// </summary>
	public enum enTableObjectType
	{
		NONE = 0,
		TABLE = 1,
		VIEW = 2,
		SYNONYM = 3,
		SEQUENCE = 4,
		MATERIALIZEDVIEW = 5,
		EXTENDTABLE = 6,
		EXTENDCOLUMN = 7,
		SCHEMA = 8,
		FOLDER = 9,
		ATTRIBUTE = 10,
		/// <summary>
		/// A primary-key attribute gets its own value, 101, apart from the plain ATTRIBUTE value
		/// 10.
		/// </summary>
		ATTRIBUTE_PK = 101,
		METASCHEMATABLEFOLDER = 11,
		METASCHEMAVIEWFOLDER = 12,
		METASCHEMASYNOMFOLDER = 13,
		PUBLICSYNONYM = 33,
		DATABASE                = 999,
	}
}
