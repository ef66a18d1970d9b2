namespace QueryBuilder.Diagram.Core
{
	/// <summary>
	/// Determines the type of a search result
	/// </summary>
	public enum enSearchResultType
	{
		/// <summary>
		/// The result is a table.
		/// </summary>		
		Table,
		/// <summary>
		/// The result is a field.
		/// </summary>		
		Field,
		MetaItem
	}
}
