/*
 * Implements the AVERAGE expression function over one or more numeric arguments. Validate and
 * GetReturnType both use the type of the first argument that is not DBNull as the lead type, and
 * judge a lone array argument by its element type. A decimal lead gives a decimal result and any
 * other lead gives a double. Evaluate keeps a running mean in the accumulator chosen by the first
 * value's runtime type. Linearize builds the same mean symbolically, as the sum of the parameter
 * polynomials divided by their count.
 */
using System;
using System.Collections.Generic;
using WELLATRO.Express.Pro.Util;
using WELLATRO.Express.Pro.res;
using WELLATRO.Express.Pro.Constants;

namespace WELLATRO.Express.Pro.Functions
{
	[Serializable]
	public class AverageFunction : Function
	{

		public AverageFunction()
		{
		}

		public override string Name
		{
			get { return "AVERAGE"; }
		}

		public override string Syntax
		{
			get { return "AVERAGE(number1, number2, ...)"; }
		}

		public override string Description
		{
			get { return FunctionDescriptions.AverageFunction; }
		}

		public override GroupType Group
		{
			get { return GroupType.MathAndStat; }
		}

		public override Type GetReturnType(Type[] Types)
		{
			// Leading DBNull types are skipped so the first real argument decides the result; a
			// lone array is left as it is because its element type is read below.
			Type firstArg = Types[0];
			if (!((Types.GetUpperBound(0) == 0) && Types[0].IsArray))
			{
				if (firstArg.Equals(typeof(System.DBNull)))
				{
					for (int i = 1; i <= Types.GetUpperBound(0); i++)
					{
						if (!Types[i].Equals(typeof(System.DBNull)))
						{
							firstArg = Types[i];
							break;
						}
					}
				}
			}

			if ((Types.GetUpperBound(0) == 0) && Types[0].IsArray)
			{
				if (Types[0].GetElementType().Equals(typeof(decimal)))
					return typeof(decimal);

				return typeof(double);				
			}
			else
			{
				if (firstArg.Equals(typeof(Decimal)))
					return typeof(Decimal);

				return typeof(Double);

			}
		}

		public override bool MultArgsSupported(int nCount)
		{
			// Any count of one or more arguments is accepted; zero is rejected.
			return (nCount>0);
		}
		/// <summary>
		/// Returns true when every argument fits the lead type's numeric family or is DBNull.
		/// Otherwise InvalidArgument gets the index of the first misfit, or 0 when the lead itself
		/// is rejected; it stays -1 on success.
		/// </summary>
		public override bool Validate(Type[] Types, out int InvalidArgument)
		{
			InvalidArgument = -1;
			bool VAL = true;
			Type firstArg = Types[0];
			if (firstArg.Equals(typeof(System.DBNull)))
			{
				for (int i = 1; i <= Types.GetUpperBound(0); i++)
				{
					if (!Types[i].Equals(typeof(System.DBNull)))
					{
						firstArg = Types[i];
						break;
					}
				}
			}
					   
			if (TypeConverter.CanConvert(firstArg, typeof(Decimal)))
			{
				for (int i = 1; i <= Types.GetUpperBound(0); i++)
				{
					if (!(TypeConverter.CanConvert(Types[i], typeof(Decimal)) || Types[i].Equals(typeof(System.DBNull))))
					{
						VAL = false;
						InvalidArgument = i;
						break;
					}
				}
			}
			else if (TypeConverter.CanConvert(firstArg, typeof(Double)))
			{
				for (int i = 1; i <= Types.GetUpperBound(0); i++)
				{
					if (!(TypeConverter.CanConvert(Types[i], typeof(Double)) || Types[i].Equals(typeof(System.DBNull))))
					{
						VAL = false;
						InvalidArgument = i;
						break;
					}
				}
			}
			else if ((Types.GetUpperBound(0) == 0) && Types[0].IsArray)
			{
				if (!(TypeConverter.CanConvert(Types[0].GetElementType(), typeof(Double)) || Types[0].GetElementType().Equals(typeof(Decimal))))
				{
					VAL = false;
					InvalidArgument = 0;
				}
			}
			else if (!firstArg.Equals(typeof(System.DBNull)))
			{
				VAL = false;
				InvalidArgument = 0;
			}
			return VAL;
		}


		public override object Evaluate(object[] Values)
		{
			// Only the first value's runtime type picks decimal or double arithmetic; later values
			// are converted to that type.
			if (Values.GetValue(0).GetType().Equals(typeof(Decimal)))
			{
				decimal dAvg = new decimal(0);
				for (int i = 0; i <= Values.GetUpperBound(0); i++)
				{
					// Running mean: the old mean times i restores the sum so far. For 2, 4, 6 the
					// mean goes 2, then (2*1+4)/2 = 3, then (3*2+6)/3 = 4.
					dAvg = (dAvg * i + Convert.ToDecimal(Values.GetValue(i))) / (i+1);
				}
				return dAvg;
			}
			else //valuesarray contains doubles
			{
				double dAvg = 0;
				for (int i = 0; i <= Values.GetUpperBound(0); i++)
				{
					dAvg = (dAvg * i + Convert.ToDouble(Values.GetValue(i))) / (i+1);
				}
				return dAvg;
			}
		}

        public override bool UnfoldArray
        {
            get { return true; }
        }

        public override PolynomLinear Linearize(List<PolynomLinear> aParams)
        {
            // A constant polynomial holding the parameter count is the divisor, so AVERAGE(a, b)
            // linearizes to (a + b) / 2.
            return PolynomLinear.Divide(PolynomLinear.Sum(aParams), new PolynomLinear((object)aParams.Count));
        }
	}
}
