using System;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Basic not equal to Operator !=
	/// </summary>
	[Serializable]
	public class IsNotEqualToOperator:Operator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public IsNotEqualToOperator()
		{
		}

		#region "Overriden Interface"

		internal override WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.isNotEqualToOperator; }

		/// <summary>
		/// !=
		/// </summary>
		public override string Name
		{
			get
			{ return "!="; }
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

			// A null on either side is accepted here, and the outcome is left to IsNullable and
			// the caller.
			if (Types[0].Equals(typeof(DBNull)) || Types[1].Equals(typeof(DBNull)))
			{
				return isOk;
			}
			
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
			else
			{
				if (!Types[0].Equals(Types[1]))
				{
					isOk = false;
					InvalidArgument = 1;
				}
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
			// Uses the same numeric promotion as ==, so the result is always the exact negation of
			// equality for the same inputs.
			if ((Values[0] is Decimal || Values[0] is Int64) && TypeConverter.CanConvert(Values[1].GetType(), typeof(Decimal)) ||
				(Values[1] is Decimal || Values[1] is Int64) && TypeConverter.CanConvert(Values[0].GetType(), typeof(Decimal)))
			{
				decimal tmpLValue = Convert.ToDecimal(Values[0]);
				decimal tmpRValue = Convert.ToDecimal(Values[1]);

				return !tmpLValue.Equals(tmpRValue);
			}
			else if (TypeConverter.CanConvert(Values[0].GetType(), typeof(double)) && TypeConverter.CanConvert(Values[1].GetType(), typeof(double)))
			{
				double tmpLValue = Convert.ToDouble(Values[0]);
				double tmpRValue = Convert.ToDouble(Values[1]);

				return !tmpLValue.Equals(tmpRValue);
			}
			else if (Values[0].GetType().Equals(typeof(string)))
			{
				string tmpLValue = Convert.ToString(Values[0]);
				string tmpRValue = Convert.ToString(Values[1]);

				// Strings differ when Compare is non-zero, and case is ignored unless
				// IsCaseSensitive is set.
				return!(string.Compare(tmpLValue, tmpRValue, !IsCaseSensitive) == 0);
			}
			else
			{
				return !Values[0].Equals(Values[1]);
			}
		}

		/// <summary>
		/// Check if the operation is nullable.  
		/// </summary>
		/// <param name="aValues">Parameter Values</param>
		/// <returns>True if operation can result in a nullable values</returns>
		public override bool IsNullable(object[] aValues)
		{
			// The result can be null only when ANSI_Nulls is on and the base rule reports a
			// nullable input.
			return (ExpressionTree.ANSI_Nulls && base.IsNullable(aValues)); 
		}

		#endregion
	}
}
