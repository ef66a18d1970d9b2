/*
 * Implements the less-than-or-equal comparison. Validate screens the operand types and reports
 * which argument index is unusable. Evaluate then compares the runtime values as DateTime, as
 * string, as decimal when either side is Decimal or Int64, or as double in all other cases. It
 * returns a bool that matches GetReturnType.
 */
using System;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Binary Operator &lt;=
	/// </summary>
	[Serializable]
	public class IsLessThanOrEqualToOperator:Operator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public IsLessThanOrEqualToOperator()
		{
		}

		#region "Overriden Interface"

		internal override  WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.isLessThanOrEqualToOperator; }

		/// <summary>
		/// &lt;=
		/// </summary>
		public override string Name
		{
			get
			{ return "<="; }
		}

		/// <summary>
		/// Get the Return Type
		/// </summary>
		/// <param name="Types">Original Parameter Types</param>
		/// <returns>Return Type</returns>
		public override Type GetReturnType(Type[] Types)
		{
			return typeof(bool);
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

			// If either side is DBNull, validation passes at once and no argument is flagged.
			if (Types[0].Equals(typeof(DBNull)) || Types[1].Equals(typeof(DBNull)))
			{
				return isOk;
			}
			
			// When either type is Decimal or Int64, both must convert to decimal, and argument 1
			// is the index reported whichever side fails.
			if (Types[0].Equals(typeof(Decimal)) || Types[1].Equals(typeof(Decimal)) || Types[0].Equals(typeof(Int64)) || Types[1].Equals(typeof(Int64)))
			{
				if (!TypeConverter.CanConvert(Types[0], typeof(Decimal)) || !TypeConverter.CanConvert(Types[1], typeof(Decimal)))
				{
					isOk = false;
					InvalidArgument = 1;
				}
			}
			else if (TypeConverter.CanConvert(Types[0], typeof(Double)))
			{
				if (!TypeConverter.CanConvert(Types[1], typeof(Double)))
				{
					isOk = false;
					InvalidArgument = 1;
				}
			}
			else if (Types[0].Equals(typeof(DateTime)))
			{
				if (!Types[1].Equals(typeof(DateTime)))
				{
					isOk = false;
					InvalidArgument = 1;
				}
			}
			else if (Types[0].Equals(typeof(string)))
			{
				if (!Types[1].Equals(typeof(string)))
				{
					isOk = false;
					InvalidArgument = 1;
				}
			}
			else
			{
				// Only a left type outside the numeric, DateTime and string cases makes argument 0
				// the reported one.
				isOk = false;
				InvalidArgument = 0;
			}
			return isOk;
		}

		/// <summary>
		/// Evaluate the operator value. 
		/// </summary>
		/// <param name="Values">Parameter Values</param>
		/// <param name="IsCaseSensitive">Flag for case sensitivity (string value comparisons)</param>
		/// <returns>Evaluated value</returns>
		public override object Evaluate(object[] Values, bool IsCaseSensitive)
		{
			// The DateTime and string branches look only at the type of the left value and convert
			// the right value to match.
			if (Values[0].GetType().Equals(typeof(DateTime)))
			{
				DateTime dtVal0 = Convert.ToDateTime(Values[0]);
				DateTime dtVal1 = Convert.ToDateTime(Values[1]);
				return DateTime.Compare(dtVal0, dtVal1) <= 0;
			}
			else if (Values[0].GetType().Equals(typeof(string)))
			{
				string tmpLValue = Convert.ToString(Values[0]);
				string tmpRValue = Convert.ToString(Values[1]);
				// In case-insensitive mode, "Zoo" <= "zoo" returns true because the compare then
				// yields 0.
				return string.Compare(tmpLValue, tmpRValue, !IsCaseSensitive) <= 0;
			}
			else if (Values[0].GetType().Equals(typeof(Decimal)) || Values[1].GetType().Equals(typeof(Decimal)) || Values[0].GetType().Equals(typeof(Int64)) || Values[1].GetType().Equals(typeof(Int64)))
			{
				// Decimal keeps large Int64 values exact; for example, 3L <= 3.0 compares 3 with
				// 3.0 as decimals and gives true.
				decimal tmpLValue = Convert.ToDecimal(Values[0]);
				decimal tmpRValue = Convert.ToDecimal(Values[1]);
				return tmpLValue <= tmpRValue;
			}
			else
			{
				// Values that are neither Decimal nor Int64, such as int or double, are compared
				// as doubles.
				double tmpLValue = Convert.ToDouble(Values[0]);
				double tmpRValue = Convert.ToDouble(Values[1]);
				return tmpLValue <= tmpRValue;
			}

		}
		#endregion
	}
}
