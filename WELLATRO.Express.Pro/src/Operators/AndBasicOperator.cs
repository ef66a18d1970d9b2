using System;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Binary Operator AND
	/// </summary>
	[Serializable]
	public class AndBasicOperator:AndOperator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public AndBasicOperator()
		{
		}

		#region "Overriden Interface"
		internal override WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.andBasicOperator; }

		/// <summary>
		/// AND
		/// </summary>
		public override string Name
		{
			get
			{ return "AND"; }
		}
		#endregion
	}
}
