/*
 * Implements SECH, the hyperbolic secant 1 / cosh(x), for one numeric argument. Validate accepts a
 * type convertible to decimal or double, or DBNull. GetReturnType and Evaluate return decimal for
 * decimal input and double otherwise, and the computation runs in double through System.Math
 * either way.
 */
using System;
using WELLATRO.Express.Pro.Util;
using WELLATRO.Express.Pro.res;
using WELLATRO.Express.Pro.Constants;
using WELLATRO.Express.Pro.Exceptions;

namespace WELLATRO.Express.Pro.Functions
{
	[Serializable]
	public class HSecFunction : Function
	{

		public HSecFunction()
		{
		}

		public override string Name
		{
			get { return "SECH"; }
		}

		public override string Syntax
		{
			get { return "SECH(angle)"; }
		}

		public override string Description
		{
			get { return FunctionDescriptions.HSecFunction; }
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
            // The math runs in double even for decimal input, so a decimal result carries only
            // double precision. SECH(0) = 1 / cosh(0) = 1.
            double val = Convert.ToDouble(Values[0]);

            // Throws InfiniteHSecException when Math.Cosh returns exactly 0; the check runs before
            // any division.
            if (System.Math.Cosh(val).Equals(0))
                throw new InfiniteHSecException();

            if (Values[0].GetType().Equals(typeof(decimal)))
                return Convert.ToDecimal(1 / System.Math.Cosh(val));
            else
                return 1 / System.Math.Cosh(val);
        }
	}
}
