/*
 * Implements TAN for one numeric argument. Validate accepts decimal- or double-convertible types,
 * or DBNull, and the result type follows a decimal argument. Evaluate computes Math.Tan in double
 * and throws InfiniteTanException when the cosine is exactly 0.
 */
using System;
using WELLATRO.Express.Pro.Util;
using WELLATRO.Express.Pro.res;
using WELLATRO.Express.Pro.Constants;
using WELLATRO.Express.Pro.Exceptions;

namespace WELLATRO.Express.Pro.Functions
{
	[Serializable]
	public class TanFunction : Function
	{

		public TanFunction()
		{
		}

		public override string Name
		{
			get { return "TAN"; }
		}

		public override string Syntax
		{
			get { return "TAN(angle)"; }
		}

		public override string Description
		{
			get { return FunctionDescriptions.TanFunction; }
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
            // Decimal input is narrowed to double. TAN(0) gives 0.
            double val = Convert.ToDouble(Values[0]);
            // A cosine of 0 is where the tangent is undefined, so the exception replaces a result
            // there. For decimal input, tangents beyond decimal's range still make
            // Convert.ToDecimal throw OverflowException.
            if (System.Math.Cos(val).Equals(0))
                throw new InfiniteTanException();

            if (Values[0].GetType().Equals(typeof(decimal)))
                return Convert.ToDecimal(System.Math.Tan(val));
            else
                return System.Math.Tan(val);
        }
	}
}
