/*
 * Implements the unary ~ operator. OperandsSupported returns 1, Validate checks only the first
 * type, and Evaluate converts that value to int and flips every bit.
 */
using System;

namespace WELLATRO.Express.Pro.Operators
{
    [Serializable()]
    public class BitwiseCompliment : Operator
    {
        public BitwiseCompliment() : base() { }

        internal override OperatorType GetOperatorType() { return OperatorType.bitwiseCompliment; }
        public override string Name { get { return "~"; } }
        
        public override byte OperandsSupported { get { return 1; } }

        public override Type GetReturnType(Type[] Types)
        {
            return typeof(int);
        }
        /// <summary>
        /// Only Types[0] is read, and InvalidArgument becomes 0 when that type is neither
        /// numeric-convertible nor DBNull.
        /// </summary>
        public override bool Validate(Type[] Types, out int InvalidArgument)
        {
            InvalidArgument = -1;
            bool valid = true;

            if (!TypeConverter.CanConvert(Types[0], typeof(double)) &&
                !TypeConverter.CanConvert(Types[0], typeof(decimal)) &&
                !Types[0].Equals(typeof(DBNull)))
            {
                    valid = false;
                    InvalidArgument = 0;
            }
            return valid;

        }

        /// <summary>
        /// In two's complement ~x equals -x - 1, so 5 gives -6 and 0 gives -1; Convert.ToInt32
        /// first rounds 5.5 to 6, giving -7.
        /// </summary>
        internal override object Evaluate(object[] Values)
        {
            int operand1 = Convert.ToInt32(Values[0]);
            return ~operand1;
        }

    }
}
