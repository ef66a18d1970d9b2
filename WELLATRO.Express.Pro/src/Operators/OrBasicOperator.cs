using System;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Binary Operator OR
	/// </summary>
	[Serializable]
	public class OrBasicOperator:OrOperator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public OrBasicOperator()
		{
		}

		#region "Overriden Interface"
		internal override WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.orBasicOperator; }

		/// <summary>
		/// OR
		/// </summary>
		public override string Name
		{
			get
			{ return "OR"; }
		}
		#endregion
	}
}
