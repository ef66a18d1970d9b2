/*
 * Implements the binary | operator. Validate screens both operand types, GetReturnType always
 * reports int, and Evaluate converts each value to int and ORs them together.
 */
using System;

namespace WELLATRO.Express.Pro.Operators
{
    [Serializable()]
    public class BitwiseInclusiveOrOperator : Operator
    {
        public BitwiseInclusiveOrOperator() : base() { }


        internal override OperatorType GetOperatorType() { return OperatorType.bitwiseInclusiveOrOperator; }
        public override string Name { get { return "|"; } }

        public override Type GetReturnType(Type[] Types)
        {
            return typeof(int);
        }
        /// <summary>
        /// Types[0] is checked first. If it fails, InvalidArgument is 0 and Types[1] is skipped;
        /// otherwise a second type that is neither numeric-convertible nor DBNull sets it to 1.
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
        /// 6 (110) | 3 (011) gives 7 (111). Each value first passes through Convert.ToInt32, which
        /// rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4 before the OR.
        /// </summary>
        internal override object Evaluate(object[] Values)
        {
            int operand1 = Convert.ToInt32(Values[0]);
            int operand2 = Convert.ToInt32(Values[1]);
            return operand1 | operand2;
        }
    }
}
