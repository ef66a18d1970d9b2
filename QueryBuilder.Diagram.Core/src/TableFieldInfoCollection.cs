#region Using Directives


#endregion

namespace QueryBuilder.Diagram.Core
{
	/// <summary>
	/// Stores a collection of TableFieldInfo entries.
	/// </summary>
	public class TableFieldInfoCollection : QueryBuilder.Diagram.Info.InfoCollectionBase<QueryBuilder.Diagram.Info.TableFieldInfo>
	{
		/// <summary>
		/// The constructor is private, so only this class can create an instance.
		/// </summary>
		private TableFieldInfoCollection() {}
	}
}
