using System;
using System.Collections;

namespace WELLATRO.Express.Pro
{
	/// <summary>
	/// Represents a collection of <see cref="WELLATRO.Express.Pro.Variable"/> objects
	/// </summary>
	[Serializable()]
	public class ExpressionVariablesCollection : System.Collections.ReadOnlyCollectionBase
	{
		/// <summary>
		/// Internal constructors, so outside code can only read this collection and cannot fill it.
		/// </summary>
		internal ExpressionVariablesCollection() { }

		/// <summary>
		/// AddRange copies the items into this collection, so later changes to the list passed in
		/// are not seen here; a null list throws.
		/// </summary>
		internal ExpressionVariablesCollection(System.Collections.IList list)
		{
			this.InnerList.AddRange(list);
		}

		/// <summary>
		/// Returns the variable at the specified index
		/// </summary>
		/// <param name="index">The zero-based index of the variable to retrieve</param>
		/// <returns>A <see cref="WELLATRO.Express.Pro.Variable"/> at the specified index</returns>
		public Variable this[int index]
		{
			// The cast throws InvalidCastException if an item is not a Variable, and an index
			// outside 0 to Count - 1 throws ArgumentOutOfRangeException.
			get
			{
				return (Variable)this.InnerList[index];
			}
		}

		/// <summary>
		/// Searches the collection for a specific variable
		/// </summary>
		/// <param name="variable">The <see cref="WELLATRO.Express.Pro.Variable"/> to find</param>
		/// <returns>The zero-based index of the item if found; otherwise -1.</returns>
		public int IndexOf(Variable variable)
		{
			// Uses Equals on the stored items, so the match depends on how Variable defines
			// equality.
			return this.InnerList.IndexOf(variable);
		}

		/// <summary>
		/// Indicates whether a specific variable is the collection
		/// </summary>
		/// <param name="variable">The <see cref="WELLATRO.Express.Pro.Variable"/> to find</param>
		/// <returns>true if the collection contains the item; otherwise false.</returns>
		public bool Contains(Variable variable)
		{
			return this.InnerList.Contains(variable);
		}
	}
}
