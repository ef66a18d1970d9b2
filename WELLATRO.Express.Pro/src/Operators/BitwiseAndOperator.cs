/*
 * Implements the binary & operator. Validate checks both operand types, GetReturnType reports int,
 * and Evaluate converts both values to int before combining them bitwise.
 */
using System;

namespace WELLATRO.Express.Pro.Operators
{
    [Serializable()]
    public class BitwiseAndOperator : Operator
    {
        public BitwiseAndOperator() : base() { }

        internal override OperatorType GetOperatorType() { return OperatorType.bitwiseAndOperator; }
        public override string Name { get { return "&"; } }

        /// <summary>
        /// Returns int whatever the operand types are, matching the int that Evaluate produces.
        /// </summary>
        public override Type GetReturnType(Type[] Types)
        {
            return typeof(int);
        }
        /// <summary>
        /// Accepts a type convertible to double or decimal, or DBNull, and reports the first
        /// failing operand, so InvalidArgument is 0 when both fail; Types needs at least two
        /// entries.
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
        /// Convert.ToInt32 rounds a half to the even integer, so 2.5 &amp; 3 becomes 2 &amp; 3 = 2,
        /// and a value outside the int range throws OverflowException.
        /// </summary>
        internal override object Evaluate(object[] Values)
        {
            return Convert.ToInt32(Values[0]) & Convert.ToInt32(Values[1]);
        }

    }
}
