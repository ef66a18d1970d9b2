/*
 * Implements SINH for one numeric argument. Validate accepts types convertible to decimal or
 * double, or DBNull. GetReturnType returns decimal for a decimal argument, and Evaluate computes
 * Math.Sinh in double, converting back when the input was decimal.
 */
using System;
using WELLATRO.Express.Pro.Util;
using WELLATRO.Express.Pro.res;
using WELLATRO.Express.Pro.Constants;


namespace WELLATRO.Express.Pro.Functions
{
	[Serializable]
	public class HSinFunction : Function
	{

		public HSinFunction()
		{
		}

		public override string Name
		{
			get { return "SINH"; }
		}

		public override string Syntax
		{
			get { return "SINH(angle)"; }
		}

		public override string Description
		{
			get { return FunctionDescriptions.HSinFunction; }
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
            // Decimal input is narrowed to double first, and SINH(0) gives 0. For decimal input,
            // results beyond decimal's range (about 7.9e28, reached near x = 67.2) make
            // Convert.ToDecimal throw OverflowException.
            double val = Convert.ToDouble(Values[0]);
            if (Values[0].GetType().Equals(typeof(decimal)))
                return Convert.ToDecimal(System.Math.Sinh(val));
            else
                return System.Math.Sinh(val);
        }
	}
}
