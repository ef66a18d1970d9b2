/*
 * Decides from a fixed table whether a value of one runtime type may be treated as another, and
 * PlusOperator.Validate uses it to accept operands. Identical types always pass. Each listed
 * integral, char and float source names its allowed targets, and any other source type, such as
 * double, decimal, string or bool, converts only to itself. For example, byte to decimal returns
 * true, while double to float returns false.
 */
using System;

namespace WELLATRO.Express.Pro
{
	public class TypeConverter
	{
        /// <summary>
        /// All members are static; an instance holds no state.
        /// </summary>
        public TypeConverter()
        {
        }

        public static bool CanConvert(Type SourceType, Type DestinationType) 
		{
			if( SourceType.Equals(DestinationType)) return true;
			if( SourceType.Equals(typeof(Byte))) 
			{
				return DestinationType.Equals(typeof(UInt16)) ||
				DestinationType.Equals(typeof(Int16)) ||
				DestinationType.Equals(typeof(UInt32)) ||
				DestinationType.Equals(typeof(Int32)) ||
				DestinationType.Equals(typeof(UInt64)) ||
				DestinationType.Equals(typeof(Int64)) ||
				DestinationType.Equals(typeof(float)) ||
				DestinationType.Equals(typeof(double)) ||
				DestinationType.Equals(typeof(decimal));
			}
			if( SourceType.Equals(typeof(SByte)))
			{
				return DestinationType.Equals(typeof(Int16)) ||
				DestinationType.Equals(typeof(Int32)) ||
				DestinationType.Equals(typeof(Int64)) ||
				DestinationType.Equals(typeof(float)) ||
				DestinationType.Equals(typeof(double)) ||
				DestinationType.Equals(typeof(decimal));
			}
			if( SourceType.Equals(typeof(Int16)))
			{
				return DestinationType.Equals(typeof(Int32)) ||
					DestinationType.Equals(typeof(Int64)) ||
					DestinationType.Equals(typeof(float)) ||
					DestinationType.Equals(typeof(double)) ||
					DestinationType.Equals(typeof(decimal));
			}
			if( SourceType.Equals(typeof(UInt16)))
			{
                return DestinationType.Equals(typeof(UInt32)) ||
				DestinationType.Equals(typeof(Int32)) ||
				DestinationType.Equals(typeof(UInt64)) ||
				DestinationType.Equals(typeof(Int64)) ||
				DestinationType.Equals(typeof(float)) ||
				DestinationType.Equals(typeof(double)) ||
				DestinationType.Equals(typeof(decimal));
			}
			if( SourceType.Equals(typeof(Char)))
			{
                return DestinationType.Equals(typeof(ushort)) ||
				DestinationType.Equals(typeof(UInt32)) ||
				DestinationType.Equals(typeof(Int32)) ||
				DestinationType.Equals(typeof(UInt64)) ||
				DestinationType.Equals(typeof(Int64)) ||
				DestinationType.Equals(typeof(float)) ||
				DestinationType.Equals(typeof(double)) ||
				DestinationType.Equals(typeof(decimal));
			}
			// Int32 lists only Int64, double and decimal as targets, so Int32 to float returns
			// false here.
			if( SourceType.Equals(typeof(Int32)))
			{
				return DestinationType.Equals(typeof(Int64)) ||
				DestinationType.Equals(typeof(double)) ||
				DestinationType.Equals(typeof(decimal));
			}
			if( SourceType.Equals(typeof(UInt32)))
			{
				return DestinationType.Equals(typeof(UInt64)) ||
				DestinationType.Equals(typeof(Int64)) ||
				DestinationType.Equals(typeof(double)) ||
				DestinationType.Equals(typeof(decimal));
			}
			// Int64 and UInt64 accept only decimal, which is also how PlusOperator treats long
			// operands.
			if( SourceType.Equals(typeof(Int64)))
			{
				return DestinationType.Equals(typeof(decimal));
			}
			if( SourceType.Equals(typeof(UInt64)))
			{
				return DestinationType.Equals(typeof(decimal));
			}
			// Float widens only to double; float to decimal returns false.
			if( SourceType.Equals(typeof(float)) )
			{
				return DestinationType.Equals(typeof(double));
			}
			return false;
		}
	}
}
