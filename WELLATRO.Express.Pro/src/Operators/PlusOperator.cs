using System;
using System.Collections.Generic;

namespace WELLATRO.Express.Pro.Operators
{
    /// <summary>
    /// Binary plus: string concatenation when either side is a string, numeric addition otherwise.
    /// </summary>
    [Serializable]
    public class PlusOperator : Operator
    {
		/// <summary>
		/// The constructor of the PlusOperator class
		/// </summary>
		public PlusOperator()
			: base()
		{
		}
		/// <summary>
		/// Returns the PlusOperator class type.
		/// </summary>
		/// <returns>OperatorType</returns>
        internal override OperatorType GetOperatorType()
        {
            return OperatorType.plusOperator;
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
		/// Identify to the type of the resultant value based on the type of the other arguments.
		/// </summary>
		/// <param name="Types">The array contains the other arguments.</param>
		/// <returns>Return the type of the result</returns>
		public override Type GetReturnType(Type[] Types) 
		{
			// Priority order: string, then decimal, then long (which gives decimal), then double.
			// Example: int+int gives double 5.0 for 2+3. Any long operand makes the result
			// decimal, even when paired with a double.
			if ( Types[0].Equals(typeof(string)) || Types[1].Equals(typeof(string)))
			{
				return typeof(string);
			}
			else if ( Types[0].Equals(typeof(decimal)) || Types[1].Equals(typeof(decimal)) ) 
			{
				return typeof(decimal);
			}
			else if ( Types[0].Equals(typeof(long)) || Types[1].Equals(typeof(long)) ) 
			{
				return typeof(decimal);
			}
			else 
			{
				return typeof(double);
			}
		}
		/// <summary>
		/// Determine whether the given arguments' type are allowed for this operator.
		/// </summary>
		/// <param name="Types">The array contains the types of the arguments.</param>
		/// <param name="InvalidArgument">Return -1 if the array of arguments' types is valid else 
		/// return the index of the first invalid type.</param>
		/// <returns>Return True when the expression is valid else returns false.</returns>
		public override bool Validate(Type[] Types, out int InvalidArgument)
		{
			// For a string result, a string/DBNull pair or a string mixed with a number that
			// widens to double or decimal is accepted. Otherwise each operand must widen to the
			// return type or be DBNull. On failure InvalidArgument is set to 0.
			InvalidArgument = -1;
			Type returnType = GetReturnType(Types);
			bool is0Valid = false, is1Valid = false;
			if ( returnType.Equals(typeof(string))) 
			{
				is0Valid = Types[0].Equals(typeof(string)) || Types[0].Equals(typeof(System.DBNull));
				is1Valid = Types[1].Equals(typeof(string))|| Types[1].Equals(typeof(System.DBNull));
				if( is0Valid && is1Valid) return true;
				is0Valid = TypeConverter.CanConvert(Types[0], typeof(double)) || TypeConverter.CanConvert(Types[0], typeof(decimal));
				is1Valid = Types[1].Equals(typeof(string));
				if( is0Valid && is1Valid) return true;
				is0Valid = Types[0].Equals(typeof(string)) ;
				is1Valid = TypeConverter.CanConvert(Types[1], typeof(double)) || TypeConverter.CanConvert(Types[1], typeof(decimal));
				if( is0Valid && is1Valid) return true;
			} 
			
			is0Valid = TypeConverter.CanConvert(Types[0], returnType) || Types[0].Equals(typeof(System.DBNull));
			is1Valid = TypeConverter.CanConvert(Types[1], returnType) || Types[1].Equals(typeof(System.DBNull));
			if( is0Valid && is1Valid) return true;
					
			InvalidArgument = 0;
			return false;
		}
		/// <summary>
		/// Returns the value of the plus operator.
		/// </summary>
		/// <param name="Values">The values array contains the value of the arguments.</param>
		/// <returns>Returns value of the plus operator</returns>
        internal override object Evaluate(object[] Values)
        {
            // Needs at least two non-null values, because GetType is called on both.
            Type[] Types = new Type[] { Values[0].GetType(), Values[1].GetType() };
            Type ReturnType = GetReturnType(Types);
            
            if (ReturnType == typeof(decimal))
            {
                return Convert.ToDecimal(Values[0]) + Convert.ToDecimal(Values[1]);
            }
            else if (ReturnType == typeof(string))
            {
                // ToString uses the current culture. Example: "a" and 1.5 give "a1.5" or "a1,5"
                // depending on the culture.
                return Values[0].ToString() + Values[1].ToString();
            }
            else if (ReturnType == typeof(double))
            {
                return Convert.ToDouble(Values[0]) + Convert.ToDouble(Values[1]);
            }
            else
            {
                throw new Exceptions.InvalidArgumentException();
            }
        }
        /// <summary>
        /// Apply the PlusOperator operator as a polinom operator.
        /// </summary>
        /// <param name="aParams">List of PolinomLinear objects, length is 2.</param>
        /// <returns>Calculated PolinomLinear").</returns>
        public override PolynomLinear Linearize(List<PolynomLinear> aParams)
        {
            // Sum modifies and returns one of the two argument polynomials.
            return PolynomLinear.Sum(aParams[0], aParams[1]);
        }
    }
}
