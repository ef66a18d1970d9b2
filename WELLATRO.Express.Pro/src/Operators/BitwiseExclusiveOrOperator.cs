/*
 * Implements the binary operator named "!&", which computes bitwise exclusive OR. Validate screens
 * both operand types, GetReturnType reports int, and Evaluate converts both values to int and XORs
 * them.
 */
using System;

namespace WELLATRO.Express.Pro.Operators
{
    [Serializable()]
    public class BitwiseExclusiveOrOperator : Operator
    {
        public BitwiseExclusiveOrOperator() : base() { }


        internal override OperatorType GetOperatorType() { return OperatorType.bitwiseExclusiveOrOperator; }
        public override string Name { get { return "!&"; } }

        public override Type GetReturnType(Type[] Types)
        {
            return typeof(int);
        }
        /// <summary>
        /// Types[0] is checked first. If it fails, InvalidArgument is 0 and Types[1] is never
        /// examined; otherwise a second type that is neither numeric-convertible nor DBNull sets it
        /// to 1.
        /// </summary>
        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool valid = true;

            if (TypeConverter.CanConvert(Types[0], typeof(double)) ||
                TypeConverter.CanConvert(Types[0], typeof(decimal)) ||
                Types[0].Equals(typeof(DBNull)))
            {
                if ((!TypeConverter.CanConvert(Types[1], typeof(double)) &&
                    !TypeConverter.CanConvert(Types[1], typeof(decimal)) &&
                    !Types[1].Equals(typeof(DBNull))))
                {
                    valid = false;
                    InvalidArgument = 1;
                }
            }
            else
            {
                valid = false;
                InvalidArgument = 0;
            }

            return valid;

        }
        /// <summary>
        /// Only bits set in exactly one operand survive, so 6 (110) XOR 3 (011) gives 5 (101); a
        /// value outside the int range makes Convert.ToInt32 throw.
        /// </summary>
        internal override object Evaluate(object[] Values)
        {
            int operand1 = Convert.ToInt32(Values[0]);
            int operand2 = Convert.ToInt32(Values[1]);
            return operand1 ^ operand2;
        }
    }
}
