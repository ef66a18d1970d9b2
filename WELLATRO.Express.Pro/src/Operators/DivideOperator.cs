/*
 * Implements binary division for expression evaluation. Evaluate reads the runtime types of both
 * operands, asks the inherited GetReturnType which arithmetic to use, and then divides in decimal
 * or in double. Linearize passes the two operand polynomials to PolynomLinear.Divide.
 */
using System;
using System.Collections.Generic;
using WELLATRO.Express.Pro.Exceptions;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Binary Operator /
	/// </summary>
	[Serializable]
	public class DivideOperator:Operator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DivideOperator()
		{
		}

		#region "Overriden Interface"

		internal override WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.divideOperator; }

		/// <summary>
		/// /
		/// </summary>
		public override string Name
		{
			get
			{ return "/"; }
		}

		internal override object Evaluate(object[] Values)
		{
			Type[] types = new Type[] { Values[0].GetType(), Values[1].GetType() };
			// Any return type other than decimal or double falls through to the final branch and
			// raises InvalidArgumentException.
			Type returnType = GetReturnType(types);

			if (returnType == typeof(decimal))
			{
				// The divisor is tested after conversion, so a decimal 0.00 also counts as zero;
				// for example, 7 and 2 as decimals yield 3.5.
				if (Convert.ToDecimal(Values[1]).Equals(0))
					throw new DivisionByZeroException();

				return Convert.ToDecimal(Values[0]) / Convert.ToDecimal(Values[1]);
			}
			else if (returnType == typeof(double))
			{
				if (Convert.ToDouble(Values[1]).Equals(0))
					throw new DivisionByZeroException();

				return Convert.ToDouble(Values[0]) / Convert.ToDouble(Values[1]);
			}
			else
				throw new InvalidArgumentException();

		}

		#endregion

		/// <summary>
		/// Linearize the operation.
		/// </summary>
		/// <param name="aParams">Parameters</param>
		/// <returns>The linearized operation</returns>
		public override WELLATRO.Express.Pro.Operators.PolynomLinear Linearize(List<WELLATRO.Express.Pro.Operators.PolynomLinear> aParams)
		{
			return PolynomLinear.Divide(aParams[0] , aParams[1]);
		}
	}
}
