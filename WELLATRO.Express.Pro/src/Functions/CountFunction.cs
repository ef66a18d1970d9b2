/*
 * Implements COUNT, whose value is the number of arguments it receives. Its type rules follow the
 * other aggregate functions: the first non-DBNull argument type, or the element type of a lone
 * array argument, decides between the decimal and double families in Validate and GetReturnType.
 * Evaluate and Linearize both ignore the argument values and return only how many there are;
 * Linearize wraps that number as a constant polynomial.
 */
using System;
using System.Collections.Generic;
using WELLATRO.Express.Pro.Util;
using WELLATRO.Express.Pro.res;
using WELLATRO.Express.Pro.Constants;

namespace WELLATRO.Express.Pro.Functions
{
	[Serializable]
	public class CountFunction : Function
	{

		public CountFunction()
		{
		}

		public override string Name
		{
			get { return "COUNT"; }
		}

		public override string Syntax
		{
			get { return "COUNT(number1, number2, ...)"; }
		}

		public override string Description
		{
			get { return FunctionDescriptions.CountFunction; }
		}

		public override GroupType Group
		{
			get { return GroupType.MathAndStat; }
		}

		public override Type GetReturnType(Type[] Types)
		{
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
				// This branch reads Types[0] directly rather than the scanned firstArg, so a
				// leading DBNull gives Double here.
				if (Types[0].Equals(typeof(Decimal)))
					return typeof(Decimal);

				return typeof(Double);
			}
		}

		public override bool MultArgsSupported(int nCount)
		{
			return (nCount>0);
		}
		
		/// <summary>
		/// Returns false with InvalidArgument set to the first index outside the lead type's
		/// numeric family, or to 0 if the lead fits no family. DBNull arguments after the lead are
		/// accepted in both loops.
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
				// A lone array argument is accepted when its element type converts to decimal or
				// double.
				if (!(TypeConverter.CanConvert(Types[0].GetElementType(), typeof(Decimal)) || TypeConverter.CanConvert(Types[0].GetElementType(), typeof(Double))))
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
            // Every entry counts, DBNull ones included, and the result is a boxed int. COUNT(1,
            // DBNull, 3) gives 3.
            return Values.Length;
        }

		public override bool UnfoldArray
		{
			get { return true; }
		}
	
        public override bool IsNullable(object[] Values)
        {
            // Reports the result as never null, whatever the values.
            return false;
        }

        public override PolynomLinear Linearize(List<PolynomLinear> aParams)
        {
            // Evaluate only reads the array length, so copying the parameters into an object array
            // yields their count. COUNT(a, b, c) linearizes to the constant 3.
            object[] dummy = new object[aParams.Count];
            for (int i = 0; i < aParams.Count; i++)
                dummy[i] = aParams[i];
            return new PolynomLinear(Evaluate(dummy));
        }
	}
}
