using QueryBuilder.Diagram.Info;

namespace QueryBuilder.Diagram.Core
{
	/// <summary>
	/// TableJoinItem  class
	/// </summary>
	/// <remarks>
	/// This class is used to handle table columns join.
	/// </remarks>
	public class TableJoinItem : InfoBase
	{
		private TableInfo _left = null;
		/// <summary>
		/// left table.
		/// </summary>
		public TableInfo Left
		{
			get { return this._left; }
			set { this._left = value; }
		}
		private InfoCollectionBase<LinkInfo> _links = null;
		/// <summary>
		/// linked information.
		/// </summary>
		public InfoCollectionBase<LinkInfo> Links
		{
			get { return this._links; }
			set { this._links = value; }
		}
		private TableInfo _right = null;
		/// <summary>
		/// Right table.
		/// </summary>
		public TableInfo Right
		{
			get { return this._right; }
			set { this._right = value; }
		}
		/// <summary>
		/// Initializes a new instance of the TableJoinItem class.
		/// </summary>
		public TableJoinItem()
		{
			// Links starts as an empty collection so links can be added straight away. The public
			// setter still accepts null, so callers that replace it must not assume it is
			// non-null.
			this.Links = new InfoCollectionBase<LinkInfo>();
		}
		/// <summary>
		/// Clears this instance.
		/// </summary>
		/// <remarks>
		/// Clears and releases all members.
		/// </remarks>
		~TableJoinItem()
		{
			this.Links = null;
			this.Left = null;
			this.Right = null;
		}
	}
}
