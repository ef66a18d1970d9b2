/*
 * Implements SIN for one numeric argument in radians. Validate accepts decimal- or
 * double-convertible types, or DBNull. GetReturnType returns decimal for a decimal argument, and
 * Evaluate computes Math.Sin in double, converting to decimal when the input was decimal.
 */
using System;
using WELLATRO.Express.Pro.Util;
using WELLATRO.Express.Pro.res;
using WELLATRO.Express.Pro.Constants;

namespace WELLATRO.Express.Pro.Functions
{
	[Serializable]
	public class SinFunction : Function
	{

		public SinFunction()
		{
		}

		public override string Name
		{
			get { return "SIN"; }
		}

		public override string Syntax
		{
			get { return "SIN(angle)"; }
		}

		public override string Description
		{
			get { return FunctionDescriptions.SinFunction; }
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
			// Decimal input loses precision when narrowed to double. SIN(0) gives 0, and results
			// stay in -1 to 1, so the decimal conversion fits.
			double val = Convert.ToDouble(Values[0]);
            if (Values[0].GetType().Equals(typeof(decimal)))
				return Convert.ToDecimal(System.Math.Sin(val));
			else
				return System.Math.Sin(val);
		}
	}
}
