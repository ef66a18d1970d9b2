using System;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Basic equal to Operator =
	/// </summary>
	[Serializable]
	public class IsBasicEqualToOperator:IsEqualToOperator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public IsBasicEqualToOperator()
		{
		}

		#region "Overriden Interface"

		/// <summary>
		/// Separate type identity, so "=" and "==" can be told apart even though they behave the
		/// same.
		/// </summary>
		internal override WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.isBasicEqualToOperator; }

		/// <summary>
		/// =
		/// </summary>
		public override string Name
		{
			get
			{ return "="; }
		}
		#endregion
	}
}
