using System;
using System.Collections.Generic;

namespace WELLATRO.Express.Pro.Operators
{
    /// <summary>
    /// Binary multiplication. The result type comes from the inherited GetReturnType.
    /// </summary>
    [Serializable]
    public class MultiplyOperator : Operator
    {
		/// <summary>
		/// The constructor of the MultiplyOperator class
		/// </summary>
		public MultiplyOperator(): base()
		{
		} 
		/// <summary>
		/// Returns the MultiplyOperator class type.
		/// </summary>
		/// <returns>OperatorType</returns>
        internal override OperatorType GetOperatorType()
        {
            return OperatorType.multiplyOperator;
        }
        /// <summary>
        /// Returns the name of the operator.
        /// </summary>
        /// <returns>Return the name of the operator</returns>
        public override string Name
        {
            get { return "*"; }
        }
        /// <summary>
        /// Returns the value of the multiply operator.
        /// </summary>
        /// <param name="Values">The values array contains the value of the arguments.</param>
        /// <returns>Returns value of the multiply operator</returns>
        internal override object Evaluate(object[] Values)
        {
            Type[] Types = new Type[] { Values[0].GetType(), Values[1].GetType() };
            Type ReturnType = GetReturnType(Types);
            // Only decimal and double results are computed. Any other return type throws
            // InvalidArgumentException.
            if (ReturnType == typeof(decimal))
            {
                return Convert.ToDecimal(Values[0]) * Convert.ToDecimal(Values[1]);
            }
            else if (ReturnType == typeof(double))
            {
                return Convert.ToDouble(Values[0]) * Convert.ToDouble(Values[1]);
            }
            else
            {
                throw new Exceptions.InvalidArgumentException();
            }
        }
        /// <summary>
        /// Apply the MultiplyOperator operator as a polinom operator.
        /// </summary>
        /// <param name="aParams">List of PolinomLinear objects, length is 2.</param>
        /// <returns>Calculated PolinomLinear").</returns>
        public override PolynomLinear Linearize(List<PolynomLinear> aParams)
        {
            // 2*x gives 2x, while x*y gives null because the product is non-linear. One argument
            // is modified and returned.
            return PolynomLinear.Multiply(aParams[0], aParams[1]);
        }
    }
}
