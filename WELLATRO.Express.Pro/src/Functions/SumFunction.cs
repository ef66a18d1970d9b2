/*
 * Implements SUM over one or more numeric arguments, skipping DBNull values. Validate and
 * GetReturnType take the first non-DBNull argument type, or a lone array's element type, as the
 * lead. A decimal lead gives a decimal result and any other numeric lead gives a double. Evaluate
 * finds the first non-DBNull value to choose the accumulator, adds every non-DBNull value, and
 * returns DBNull.Value when only DBNull was given. Linearize returns the sum of the parameter
 * polynomials.
 */
using System;
using System.Collections.Generic;
using WELLATRO.Express.Pro.Util;
using WELLATRO.Express.Pro.res;
using WELLATRO.Express.Pro.Constants;

namespace WELLATRO.Express.Pro.Functions
{
	[Serializable]
	public class SumFunction : Function
	{

		public SumFunction()
		{
		}

		public override string Name
		{
			get { return "SUM"; }
		}

		public override string Syntax
		{
			get { return "SUM(number1, number2, ...)"; }
		}

		public override string Description
		{
			get { return FunctionDescriptions.SumFunction; }
		}

		public override GroupType Group
		{
			get { return GroupType.MathAndStat; }
		}

		public override bool MultArgsSupported(int nCount)
		{
			return (nCount > 0);
		}

		public override Type GetReturnType(Type[] Types)
		{
			Type firstArg = Types[0];
			// Leading DBNull types are skipped for a normal argument list; a lone array is judged
			// by its element type below.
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
				// Only an exact decimal lead returns Decimal; every other lead, including DBNull,
				// gives Double.
				if (firstArg.Equals(typeof(Decimal)))
					return typeof(Decimal);

				return typeof(Double);

			}
		}

		/// <summary>
		/// Returns false with InvalidArgument at the first argument that fits neither the lead's
		/// numeric family nor DBNull. InvalidArgument is 0 when the lead itself fits nothing, and
		/// -1 on success.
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
				// A lone array passes when its element type converts to double or decimal.
				if (!(TypeConverter.CanConvert(Types[0].GetElementType(), typeof(Double)) || TypeConverter.CanConvert(Types[0].GetElementType(), typeof(Decimal))))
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
			object Val;
			
			// The first non-empty value picks the accumulator: decimal keeps exact sums, anything
			// else is summed as double.
			object First = Values.GetValue(0);
			// Stops at the first non-DBNull value. If every value is DBNull, First stays DBNull
			// and the double branch runs.
			for (int i = 1; Convert.IsDBNull(First) && i <= Values.GetUpperBound(0); i++)
				First = Values.GetValue(i);
			if (First.GetType().Equals(typeof(Decimal)))
			{
				decimal dSum = 0;

				bool NullOnly = true;
				for (int i = 0; i <= Values.GetUpperBound(0); i++)
				{
					Val = Values.GetValue(i);
					if (!Convert.IsDBNull(Val))
					{
						NullOnly = false;
						dSum += Convert.ToDecimal(Val);
					}
				}

				
				// NullOnly tells an all-DBNull list apart from a real zero sum: SUM(DBNull,
				// DBNull) is DBNull.Value, while SUM(1.5, DBNull, 2.5) is 4.0.
				if (!NullOnly)
					return dSum;
				else
					return System.DBNull.Value;
			}
			else //valuesarray contains doubles
			{
				double dSum = 0;

				bool NullOnly = true;
				for (int i = 0; i <= Values.GetUpperBound(0); i++)
				{
					Val = Values.GetValue(i);
					if (!Convert.IsDBNull(Val))
					{
						NullOnly = false;
						dSum = dSum + Convert.ToDouble(Val);
					}
				}

				if (!NullOnly)
					return dSum;
				else
					return System.DBNull.Value;
				
			}
		}
        public override bool IsNullable(object[] Values)
        {
            // Reports the result as never null, whatever the values.
            return false;
        }

        public override bool UnfoldArray
        {
            get { return true; }
        }

        public override PolynomLinear Linearize(List<PolynomLinear> aParams)
        {
            // SUM(a, b) linearizes to a + b.
            return PolynomLinear.Sum(aParams);
        }
	}
}
