/*
 * Implements SEC, the secant 1 / cos(x), for one numeric argument. Validate accepts decimal- or
 * double-convertible types, or DBNull, and the result type follows a decimal argument. Evaluate
 * computes in double through System.Math and throws InfiniteSecException when the cosine is
 * exactly 0.
 */
using System;
using WELLATRO.Express.Pro.Util;
using WELLATRO.Express.Pro.res;
using WELLATRO.Express.Pro.Constants;
using WELLATRO.Express.Pro.Exceptions;

namespace WELLATRO.Express.Pro.Functions
{
	[Serializable]
	public class SecFunction : Function
	{

		public SecFunction()
		{
		}

		public override string Name
		{
			get { return "SEC"; }
		}

		public override string Syntax
		{
			get { return "SEC(angle)"; }
		}

		public override string Description
		{
			get { return FunctionDescriptions.SecFunction; }
		}

		public override GroupType Group
		{
			get { return GroupType.MathAndStat; }
		}

		public override Type GetReturnType(Type[] Types)
		{
			if (Types[0].Equals(typeof(decimal)))
				return typeof(decimal);			

			return typeof(double);
		}

		public override bool Validate(Type[] Types, out int InvalidArgument)
		{
			InvalidArgument = -1;
			bool VAL = true;

			if (!TypeConverter.CanConvert(Types[0], typeof(Decimal)) && !TypeConverter.CanConvert(Types[0], typeof(Double)) && !Types[0].Equals(typeof(System.DBNull)))
			{
				InvalidArgument = 0;
				VAL = false;
			}
			return VAL;
		}


        public override object Evaluate(object[] Values)
        {
            // Decimal input is narrowed to double first. SEC(0) = 1 / cos(0) = 1.
            double val = Convert.ToDouble(Values[0]);

            // The zero test comes before the division, so the exception is raised instead of
            // dividing by zero. For decimal input, a cosine small enough to push 1/cos past
            // decimal's range still makes Convert.ToDecimal throw OverflowException.
            if (System.Math.Cos(val).Equals(0))
                throw new InfiniteSecException();

            if (Values[0].GetType().Equals(typeof(decimal)))
                return Convert.ToDecimal(1 / System.Math.Cos(val));
            else
                return 1 / System.Math.Cos(val);
        }
	}
}
