using System;
using System.Collections.Generic;

namespace WELLATRO.Express.Pro.Operators
{
    /// <summary>
    /// Binary minus. The result type comes from the inherited GetReturnType.
    /// </summary>
    [Serializable]
    public class MinusOperator : Operator
    {
		/// <summary>
		/// The constructor of the MinusOperator class
		/// </summary>
		public MinusOperator()
			: base()
		{
		}
		internal override OperatorType GetOperatorType()
        {
            return OperatorType.minusOperator;
        }
        /// <summary>
		/// Returns the name of the operator.
		/// </summary>
		/// <returns>Return the name of the operator</returns>
        public override string Name
        {
            get { return "-"; }
        }
        /// <summary>
        /// Returns the value of the minus operator.
        /// </summary>
        /// <param name="Values">The values array contains the value of the arguments.</param>
        /// <returns>Returns value of the minus operator</returns>
        internal override object Evaluate(object[] Values)
        {
            // Needs two non-null values, because GetType is called on both.
            Type[] Types = new Type[] { Values[0].GetType(), Values[1].GetType() };
            Type ReturnType = GetReturnType(Types);

            // Only decimal and double results are computed. Any other return type throws
            // InvalidArgumentException.
            if (ReturnType == typeof(decimal))
            {
                return Convert.ToDecimal(Values[0]) - Convert.ToDecimal(Values[1]);
            }
            else if (ReturnType == typeof(double))
            {
                return Convert.ToDouble(Values[0]) - Convert.ToDouble(Values[1]);
            }
            else
            {
                throw new Exceptions.InvalidArgumentException();
            }
        }
        /// <summary>
        /// Apply the MinusOperator operator as a polinom operator.
        /// </summary>
        /// <param name="aParams">List of PolinomLinear objects, length is 2.</param>
        /// <returns>Calculated PolinomLinear").</returns>
        public override PolynomLinear Linearize(List<PolynomLinear> aParams)
        {
            // The second polynomial is negated in place and added into the first, so both
            // arguments are changed.
            return PolynomLinear.Minus(aParams[0], aParams[1]);
        }
    }
}
