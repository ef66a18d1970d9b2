using System;
using System.Collections;

namespace WELLATRO.Express.Pro
{

	#region Internal Classes
	internal class ItemStack
	{
		/// <summary>
		/// Both indexes are null on a stack made by the parameterless constructor.
		/// </summary>
		public Nullable<int> ParamIndex = null;	// null means that it's not a function one
		public Nullable<int> OperandIndex = null;	// null means that it's not a function one
		public ArrayList expr = new ArrayList();

		public ItemStack() { }

		/// <summary>
		/// Sets up a stack for a function call: ParamIndex takes the parameter count and
		/// OperandIndex starts at 1, so both stay non-null only for function stacks.
		/// </summary>
		public ItemStack(int ParamCount)
		{
			ParamIndex = ParamCount;
			OperandIndex = 1;
		}
	}
	#endregion
}
