/*
 * Holds one value slot for a Variable definition, while name, type, aliases and indexing are read
 * from the shared Variable object.
 */
using System;

namespace WELLATRO.Express.Pro
{
	[Serializable]
	public class VariableValue : ICloneable, IVariable
	{
		private int _index;
		private object _value;
		private Variable _variable;

		internal VariableValue(int index, Variable variable)
		{
			_index = index;
			_value = null;
			_variable = variable;
		}

		public VariableIndexing Indexing { get { return _variable.Indexing; } }
		internal int Index { get { return _index; } }
		
		public object Value { get { return _value; } set { _value = value; } }
		/// <summary>
		/// Casts the stored value to Dictionary&lt;int, object&gt;, so reading it while Value holds
		/// any other type throws InvalidCastException.
		/// </summary>
		public System.Collections.Generic.IDictionary<int, object> Values { get { return (System.Collections.Generic.Dictionary<int, object>)_value; } set { _value = value; } }
		
		/// <summary>
		/// Copies the index and shared Variable but not the value, so the clone starts with a null
		/// value.
		/// </summary>
		public object Clone() { return new VariableValue(_index, _variable); }

		public string Name { get { return _variable.Name; } }
		public Type Type { get { return _variable.Type; } }
		public AliasesCollection Aliases { get { return _variable.Aliases; } }
	}
}
