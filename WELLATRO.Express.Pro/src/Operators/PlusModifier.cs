using System;
using System.Collections.Generic;

namespace WELLATRO.Express.Pro.Operators
{
    /// <summary>
    /// Unary plus. It checks and converts the operand type but does not change the number.
    /// </summary>
    [Serializable]
    public class PlusModifier : Operator
    {
        /// <summary>
        /// The constructor of the PlusModifier class
        /// </summary>
        public PlusModifier()
            : base()
        {
        }
        /// <summary>
        /// Returns the PlusModifier class type.
        /// </summary>
        /// <returns>OperatorType</returns>
        internal override OperatorType GetOperatorType()
        {
            return OperatorType.plusModifier;
        }
        /// <summary>
        /// Returns the name of the operator.
        /// </summary>
        /// <returns>Return the name of the operator</returns>
        public override string Name
        {
            get { return "+"; }
        }
        /// <summary>
        /// Specifies the number of arguments for the operator.
        /// </summary>
        /// <returns>Return the number of arguments for this plus modifier</returns>
        public override byte OperandsSupported
        {
            get
            {
                return 1;
            }
        }
		/// <summary>
		/// Identify to the type of the resultant value based on the type of the argument.
		/// </summary>
		/// <param name="Types">The array contains the argument.</param>
		/// <returns>Return the type of the argument, or decimal for a long argument</returns>
		public override Type GetReturnType(Type[] Types) 
		{
			if (Types[0] == typeof(long))
			{
				return typeof(decimal);
			}
			return Types[0];
		}
        /// <summary>
        /// Returns the value of the plus modifier.
        /// </summary>
        /// <param name="Values">The values array contains the value of the argument.</param>
        /// <returns>Returns value of the plus modifier</returns>
        internal override object Evaluate(object[] Values)
        {
            // Values[0] must not be null, because GetType is called on it.
            Type[] Types = new Type[] { Values[0].GetType() };
            Type ReturnType = GetReturnType(Types);

            // A long comes back as decimal and a double as double. Example: 5L gives 5m. Every
            // other type throws InvalidArgumentException.
            if (ReturnType == typeof(decimal))
            {
                return Convert.ToDecimal(Values[0]);
            }
            else if (ReturnType == typeof(double))
            {
                return Convert.ToDouble(Values[0]);
            }
            else
            {
                throw new Exceptions.InvalidArgumentException();
            }
        }
        
        /// <summary>
        /// Apply the PlusModifier operator as a polinom operator.
        /// </summary>
        /// <param name="aParams">List of PolinomLinear objects, length is 1.</param>
        /// <returns>Calculated PolinomLinear").</returns>
        public override PolynomLinear Linearize(List<PolynomLinear> aParams)
        {
            // Returns the same polynomial instance unchanged.
            return aParams[0];
        }
    }
}
