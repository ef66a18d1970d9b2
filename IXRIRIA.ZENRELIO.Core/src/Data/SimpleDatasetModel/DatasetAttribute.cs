#region System Imports
using System.Collections.Generic;
#endregion

namespace IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel
{
	public enum enDataType
	{
		DT_NONE = 0,					// None
		DT_META = 1,				// Metatdata
		DT_QUERY = 2,					// Query
		// Spellings 006 uses.
		Meta = DT_META,
		Query = DT_QUERY,
		// The dataset manager's (006) names: a query dataset is a fact table with an editor tab, a meta
		// dataset a dimension; datasets of other modules keep their own kinds.
		FACT = DT_QUERY,
		DIMENSION = DT_META,
		Dataset = 3,
		KDSCard = 4,
		Client = 5,
		// The Excel add-in's (011) names: a database dataset holds its own SQL and connection; a web
		// query is kept in the workbook (a file source).
		DataBase = DT_QUERY,
		WebQuery = 6
	}
	
	public enum enOutputType
	{
		/// <summary>
		/// Zero is not "no output"; it falls back to the list layout.
		/// </summary>
		OT_NONE = 0,					// None: this takes default list type layout
		OT_LIST = 1,					// List: parameter
		OT_PIVOT = 2,				// Pivot: pivot table or 2d matrix 
		OT_PIVOTLAYOUT = 3,	// Pivot Layout: Advanced CrossTab Viewer
		// The dataset manager's (006) names: an Excel list table, or a query table written as data only.
		Table = OT_LIST,
		Query = 4,
	}

	public enum enPropertyType
	{
		/// <summary>
		/// Starts at 1, so default(enPropertyType) matches no member.
		/// </summary>
		enDataType = 1,
		enCode = 2,
		enName = 3,
		enQueryString = 4,
		enBindQueryString = 5,
		enDBMSCode = 6,
		enDBMSName = 7,
		enDBMSSID = 8,
		enDBMSUID = 9,
		enDBMSOID = 10,
		enDBMSAuth = 11,
		enDBMSType = 12
	}
}
