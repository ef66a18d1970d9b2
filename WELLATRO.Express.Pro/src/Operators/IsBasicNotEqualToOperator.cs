using System;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Basic not equal to Operator &lt;&gt;
	/// </summary>
	[Serializable]
	public class IsBasicNotEqualToOperator:IsNotEqualToOperator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public IsBasicNotEqualToOperator()
		{
		}

		#region "Overriden Interface"

		/// <summary>
		/// Separate type identity, so "&lt;&gt;" and "!=" can be told apart even though they behave
		/// the same.
		/// </summary>
		internal override WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.isBasicNotEqualToOperator; }

		/// <summary>
		/// &lt;&gt;
		/// </summary>
		public override string Name
		{
			get
			{ return "<>"; }
		}
		#endregion
	}
}
