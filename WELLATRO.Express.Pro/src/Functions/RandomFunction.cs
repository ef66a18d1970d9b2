/*
 * Implements RAND. With no argument it returns a random double in [0, 1); with one numeric
 * argument it scales that draw by the argument, and returns decimal when the argument is decimal.
 * One System.Random instance is created per function object and reused by every Evaluate call, so
 * all results come from a single sequence. Linearize returns null, so this function has no linear
 * form.
 */
using System;
using WELLATRO.Express.Pro.Util;
using WELLATRO.Express.Pro.res;
using WELLATRO.Express.Pro.Constants;
using WELLATRO.Express.Pro.Exceptions;
using System.Collections.Generic;

namespace WELLATRO.Express.Pro.Functions
{
	[Serializable]
	public class RandomFunction : Function
	{

		/// <summary>
		/// Created once in the constructor and shared by all Evaluate calls on this instance.
		/// </summary>
		private Random m_oRandom;

		public RandomFunction()
		{
            m_oRandom = new Random();
		}

		public override string Name
		{
			get { return "RAND"; }
		}

		public override string Syntax
		{
			get { return "RAND([max])"; }
		}

		public override string Description
		{
			get { return FunctionDescriptions.RandomFunction; }
		}

		public override GroupType Group
		{
			get { return GroupType.MathAndStat; }
		}

		public override bool MultArgsSupported(int nCount)
		{
			// Only zero or one argument is accepted, matching the optional max in the syntax.
			return nCount == 0 || nCount == 1;
		}

		public override Type GetReturnType(Type[] Types)
		{
            Type oReturnType = typeof(double);
            // The Length guard is needed because RAND() has no argument type to inspect.
            if ((Types.Length > 0) && (Types[0].Equals(typeof(decimal))))
                oReturnType = typeof(decimal);
            return oReturnType;
        }

		public override bool Validate(Type[] Types, out int InvalidArgument)
		{
			InvalidArgument = -1;
			bool VAL = true;

            // With zero or one argument this block is skipped and the call is valid.
            if (Types.Length > 1)
            {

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
                else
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
            }
			return VAL;
		}

		public override object Evaluate(object[] Values)
		{
			// Without an argument the multiplier is 1, so the draw itself is returned. RAND(10)
			// with a draw of 0.25 gives 2.5.
			double dRes = 1;
			if (Values.Length > 0)
				dRes = Convert.ToDouble(Values[0]);

			// Decimal input is computed in double and converted back, so the decimal result has
			// only double precision.
			if ((Values.Length > 0) && (Values[0].GetType().Equals(typeof(decimal))))
				return Convert.ToDecimal(dRes * m_oRandom.NextDouble());

			return dRes * m_oRandom.NextDouble();
		}

        public override PolynomLinear Linearize(List<PolynomLinear> aValueStack)
        {
            // No polynomial is built, because the result changes on every evaluation and has no
            // fixed linear form.
            return null;
        }
	}
}
