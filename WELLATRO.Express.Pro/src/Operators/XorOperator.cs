using System;
using WELLATRO.Express.Pro.Exceptions;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Binary Operator XOR
	/// </summary>
	[Serializable]
	public class XorOperator:Operator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public XorOperator()
		{
		}

		#region "Overriden Interface"

		internal override  WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.orOperator; }

		/// <summary>
		/// XOR
		/// </summary>
		public override string Name
		{
			get
			{ return "XOR"; }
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

			// Any mix of bool and null passes validation.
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
			// Unlike AND and OR, both operands arrive already evaluated, so there is no
			// short-circuit.
			object result;
			object value0 = Values[0];
			object value1 = Values[1];

			if (TypeConverter.CanConvert(value0.GetType(), typeof(bool))
				&& TypeConverter.CanConvert(value1.GetType(), typeof(bool)))
			{
				// Exclusive or is true when the two booleans differ, e.g. true XOR false is true
				// and true XOR true is false.
				result = ! Convert.ToBoolean(value0).Equals(Convert.ToBoolean(value1));
			}
			else
			{
				// Either operand failing to convert to bool raises InvalidArgumentException.
				throw new InvalidArgumentException();
			}
			return result;
		}
		#endregion
	}
}
