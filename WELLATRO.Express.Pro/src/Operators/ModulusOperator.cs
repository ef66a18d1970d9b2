/*
 * Computes the remainder of two operands. It chooses decimal or double arithmetic from the return
 * type that the inherited GetReturnType gives for their runtime types.
 */
using System;
using WELLATRO.Express.Pro.Exceptions;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Binary Operator %
	/// </summary>
	[Serializable]
	public class ModulusOperator:Operator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ModulusOperator()
		{
		}

		#region "Overriden Interface"

		internal override WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.modulusOperator; }

		/// <summary>
		/// %
		/// </summary>
		public override string Name
		{
			get
			{ return "%"; }
		}

		internal override object Evaluate(object[] Values)
		{
			Type[] types = new Type[]{Values[0].GetType(),Values[1].GetType()};
			Type returnType = GetReturnType(types);

			if (returnType == typeof(decimal))
			{
				// A divisor that converts to zero throws DivisionByZeroException before the % is
				// taken. Otherwise the sign of the result follows the dividend, so -7 % 3 gives
				// -1.
				if (Convert.ToDecimal(Values[1]).Equals(0))
					throw new DivisionByZeroException();

				return Convert.ToDecimal(Values[0]) % Convert.ToDecimal(Values[1]);
			}
			else if (returnType == typeof(double))
			{
				if (Convert.ToDouble(Values[1]).Equals(0))
					throw new DivisionByZeroException();

				return Convert.ToDouble(Values[0]) % Convert.ToDouble(Values[1]);
			}
			else
				throw new InvalidArgumentException();

		}

		#endregion
	}
}
