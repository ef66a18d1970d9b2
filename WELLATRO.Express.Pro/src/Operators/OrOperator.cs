using System;
using WELLATRO.Express.Pro.Exceptions;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Binary Operator ||
	/// </summary>
	[Serializable]
	public class OrOperator:Operator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public OrOperator()
		{
		}

		#region "Overriden Interface"
		internal override WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.orOperator; }

		/// <summary>
		/// ||
		/// </summary>
		public override string Name
		{
			get
			{ return "||"; }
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

			// Any mix of bool and null passes, because three-valued logic gives a defined result
			// for each pair.
			if ((Types[0].Equals(typeof(bool)) && Types[1].Equals(typeof(DBNull))) ||
				(Types[0].Equals(typeof(DBNull)) && Types[1].Equals(typeof(bool))) ||
				(Types[0].Equals(typeof(DBNull)) && Types[1].Equals(typeof(DBNull))))
			{
				return isOk;
			}
			
			if (Types[0].Equals(typeof(bool)))
			{
				if (!Types[1].Equals(typeof(bool)))
				{
					isOk = false;
					InvalidArgument = 1;
				}
			}
			else
			{
				isOk = false;
				InvalidArgument = 0;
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
			// Delegates to staticEvaluate, which evaluates the operands itself so it can
			// short-circuit.
			return staticEvaluate(Values);
		}

		/// <summary>
		/// Evaluate the operator value. 
		/// </summary>
		/// <param name="Values">Parameter Values</param>
		/// <returns>Evaluated value</returns>
		public static object staticEvaluate(object[] Values)
		{
			// Three-valued OR: true OR anything is true, false OR null is null, and null OR false
			// is null.
			object returnValue = DBNull.Value;

			object value0 = ExpressionEvaluateCommand.ExecuteIfNeeeded(Values[0]);

			if (!Convert.IsDBNull(value0))
			{
				if (TypeConverter.CanConvert(value0.GetType(), typeof(bool)))
				{
					//short circuit logic TSQL
					if (Convert.ToBoolean(value0))
					{
						// A true left side decides the result, and the right operand is never
						// evaluated or type-checked.
						returnValue = true;
					}
					else
					{
						object value1 = ExpressionEvaluateCommand.ExecuteIfNeeeded(Values[1]);
						if (Convert.IsDBNull(value1))
						{
							returnValue = DBNull.Value;
						}
						else if (TypeConverter.CanConvert(value1.GetType(), typeof(bool)))
						{
							if (Convert.ToBoolean(value1))
							{
								returnValue = true;
							}
							else
							{
								returnValue = false;
							}
						}
						else
						{
							throw new InvalidArgumentException();
						}
					}
				}
				else
				{
					throw new InvalidArgumentException();
				}
			}
			else
			{
				// With a null left side, only a true right side gives a definite answer; false or
				// null gives null.
				object value1 = ExpressionEvaluateCommand.ExecuteIfNeeeded(Values[1]);
				if (Convert.IsDBNull(value1))
				{
					returnValue = DBNull.Value;
				}
				else if (TypeConverter.CanConvert(value1.GetType(), typeof(bool)))
				{
					if (Convert.ToBoolean(value1))
					{
						returnValue = true;
					}
					else
					{
						returnValue = DBNull.Value;
					}
				}
				else
				{
					throw new InvalidArgumentException();
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Check if the operation is nullable.  
		/// </summary>
		/// <param name="Values">Parameter Values</param>
		/// <returns>True if operation can result in a nullable values</returns>
		public override bool IsNullable(object[] Values)
		{
			// Null results come from staticEvaluate itself, so the generic nullable rule is
			// bypassed.
			return false;
		}
		#endregion
	}
}
