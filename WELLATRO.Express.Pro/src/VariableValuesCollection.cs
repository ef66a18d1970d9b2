/*
 * Read-only list of VariableValue objects that also supports lookup by each variable's name and
 * each of its aliases.
 */
using System;
using System.Collections;

namespace WELLATRO.Express.Pro
{
	[Serializable]
	public class VariableValuesCollection : ReadOnlyCollectionBase, ICloneable
	{
		private Hashtable _hashtable;

		internal VariableValuesCollection(IList list)
		{
			_hashtable = new Hashtable(list.Count);
			foreach(object varObject in list)
			{
				var VAR = (VariableValue)varObject;
				// Hashtable.Add throws ArgumentException on a duplicate key, so a name or alias
				// shared by two variables makes construction fail.
				_hashtable.Add(VAR.Name, VAR);
				foreach(string alias in VAR.Aliases)
				{
					_hashtable.Add(alias, VAR);
				}
				InnerList.Add(VAR);
			}
		}

		public VariableValue this[int index] { get { return (VariableValue) InnerList[index]; } }
		/// <summary>
		/// An unknown name returns null rather than throwing.
		/// </summary>
		public VariableValue this[string name] { get { return (VariableValue) _hashtable[name]; } }
		public int IndexOf(VariableValue value) { return InnerList.IndexOf(value); }
		public bool Contains(VariableValue var) { return InnerList.Contains(var); }

		object ICloneable.Clone() { return this.Clone(); }
		/// <summary>
		/// Clones each VariableValue, so the new collection has the same variables with all values
		/// reset to null.
		/// </summary>
		protected internal VariableValuesCollection Clone()
		{
			var newVariableValues = new ArrayList();
			foreach(VariableValue varValue in this) { newVariableValues.Add(varValue.Clone()); }
			return new VariableValuesCollection(newVariableValues);
		}
	}
}
