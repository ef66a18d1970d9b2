using System;
using System.Collections.Generic;
using WELLATRO.Express.Pro.Exceptions;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Binary Operator ^
	/// </summary>
	[Serializable]
	public class PowerOperator:Operator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public PowerOperator()
		{
		}

		#region "Overriden Interface"

		internal override OperatorType GetOperatorType()
		{ return OperatorType.powerOperator; }

		/// <summary>
		/// ^
		/// </summary>
		public override string Name
		{
			get
			{ return "^"; }
		}

		/// <summary>
		/// Get the Return Type
		/// </summary>
		/// <param name="Types">Original Parameter Types</param>
		/// <returns>Return Type</returns>
		public override Type GetReturnType(Type[] Types)
		{
			if (Types[0].Equals(typeof(decimal)) && Types[1].Equals(typeof(decimal)))
				return typeof(decimal);
			else
				return typeof(double);
		}

		/// <summary>
		///  Validates the operator usage. 
		/// </summary>
		/// <param name="Types">Parameter Types</param>
		/// <param name="InvalidArgument">Invalid Parameters</param>
		/// <returns>True if the usage is ok otherwise False</returns>
		public override bool Validate(Type[] Types, out int InvalidArgument)
		{
			InvalidArgument = -1;
			bool isOk = true;

			// A null on either side passes validation, so null handling is left to evaluation.
			if (Types[0].Equals(typeof(DBNull)) || Types[1].Equals(typeof(DBNull)))
				return isOk;

			// Every operand is checked, and InvalidArgument ends up holding the last index that
			// fails.
			for (int i = 0; i <= Types.GetUpperBound(0); i++)
			{
				if (!TypeConverter.CanConvert(Types[i], typeof(decimal)) && !TypeConverter.CanConvert(Types[i], typeof(double)))
				{
					InvalidArgument = i;
					isOk = false;
				}
			}
			return isOk;
		}

		/// <summary>
		/// Evaluate the operator value. 
		/// </summary>
		/// <param name="Values">Parameter Values</param>
		/// <returns>Evaluated value</returns>
		internal override object Evaluate(object[] Values)
		{
			double x = Convert.ToDouble(Values[0]);
			double y = Convert.ToDouble(Values[1]);

			// Zero raised to a negative power would mean dividing by zero, e.g. 0 ^ -2 = 1 / 0^2.
			if (x.Equals(0) && y < 0)
				throw new DivisionByZeroException();

			// Math.Pow returns NaN for a negative base with a fractional exponent. This path
			// instead allows odd roots, e.g. -8 ^ (1/3) = -(8 ^ (1/3)) = -2.
			if (ExpressionTree.NegativeOddRoot && x < 0 && y != System.Math.Floor(y))
			{
				//Check to see if we are using 1/y as an exponent
				int dn = Convert.ToInt32(1 / y);
				// The exponent must be the exact reciprocal of a whole number. For example, 0.5
				// gives 2, while 0.4 gives 2.5, which does not match the rounded 2 and is
				// rejected.
				if (dn != 1 / Convert.ToDouble(Values[1]))
					throw new InvalidArgumentException();
				// An even root of a negative number has no real value, e.g. -4 ^ 0.5.
				if (dn % 2 == 0)
					throw new SqrtNegNumberException();
				if (Values[0].GetType().Equals(typeof(decimal)) && Values[1].GetType().Equals(typeof(decimal)))
					return Convert.ToDecimal(-1 * System.Math.Pow(System.Math.Abs(x), y));
				return -1 * System.Math.Pow(System.Math.Abs(x), y);
			}
			else
			{
				// Converts back to decimal only when both inputs were decimal, matching
				// GetReturnType.
				if (Values[0].GetType().Equals(typeof(decimal)) && Values[1].GetType().Equals(typeof(decimal)))
					return Convert.ToDecimal(System.Math.Pow(x, y));
				return System.Math.Pow(x, y);
			}
		}

		#endregion

		/// <summary>
		/// Linearize the operation.
		/// </summary>
		/// <param name="aParams">Parameters</param>
		/// <returns>The linearized operation</returns>
		public override PolynomLinear Linearize(List<PolynomLinear> aParams)
		{
			return PolynomLinear.Power(aParams[0] , aParams[1]);
		}
	}
}
