using System;
using WELLATRO.Express.Pro.Exceptions;

namespace WELLATRO.Express.Pro.Operators
{
	/// <summary>
	/// Unary Operator !
	/// </summary>
	[Serializable]
	public class NotOperator:Operator
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public NotOperator()
		{
		}

		#region "Overriden Interface"

		internal override  WELLATRO.Express.Pro.Operators.OperatorType GetOperatorType()
		{ return OperatorType.notOperator; }

		/// <summary>
		/// !
		/// </summary>
		public override string Name
		{
			get
			{ return "!"; }
		}

		/// <summary>
		/// Get the  number of operands in this operator
		/// </summary>
		public override byte OperandsSupported
		{
			// This is the only single-operand operator here, so Validate and Evaluate read
			// Values[0] only.
			get
			{ return 1; }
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
			
			// A null operand passes validation.
			if (Types[0].Equals(typeof(DBNull)))
			{
				return isOk;
			}

			// Only bool is accepted, even for types that could convert to bool.
			if (!Types[0].Equals(typeof(bool)))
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
			bool bRet = Convert.ToBoolean(Values[0]);
			return !bRet;
		}

		#endregion
	}
}
