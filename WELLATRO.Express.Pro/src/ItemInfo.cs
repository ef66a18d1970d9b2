/*
 * Describes one parsed expression item: token, kind, position, index and parameter data, plus an
 * untyped value that the getters cast to Function, Operator or Constant, throwing
 * InvalidCastException on a mismatch.
 */
using System;

namespace WELLATRO.Express.Pro
{

	#region Internal Structures

	[Serializable()]
	internal struct ItemInfo
	{
		public string token;
		public ItemType type;
		public int position;
		public int index;
		public int indexValue;
		public int paramCount;
		public object itemValue;
		public int paramPositionStart;
		public int paramPositionEnd;


		public Function GetFunction()
		{
			return (Function)itemValue;
		}

		public Operator GetOperator()
		{
			return (Operator)itemValue;
		}

		public Constant GetConstant()
		{
			return (Constant)itemValue;
		}
	}

	#endregion
	

}
