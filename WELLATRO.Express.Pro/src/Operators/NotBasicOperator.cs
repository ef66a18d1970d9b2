using System;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Unary Operator NOT
	/// </summary>
	[Serializable]
	public class NotBasicOperator:NotOperator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public NotBasicOperator()
		{
		}

		#region "Overriden Interface"

		internal override WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.notBasicOperator; }

		/// <summary>
		/// NOT
		/// </summary>
		public override string Name
		{
			get
			{ return "NOT"; }
		}
		#endregion
	}
}
