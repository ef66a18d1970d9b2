/*
 * Implements MIN over numbers or DateTime values, skipping DBNull entries. Validate and
 * GetReturnType take the first non-DBNull argument type, or a lone array's element type, as the
 * lead. From it they pick one of three families: exact decimal, anything convertible to double, or
 * DateTime. Evaluate repeats that choice from the runtime types of the values, scans them once
 * keeping the smallest, and returns DBNull.Value when there is no non-DBNull value. A NaN among
 * double values ends the scan at once with NaN.
 */
using System;
using WELLATRO.Express.Pro.Util;
using WELLATRO.Express.Pro.res;
using WELLATRO.Express.Pro.Constants;

namespace WELLATRO.Express.Pro.Functions
{
	[Serializable]
	public class MinFunction : Function
	{

		public MinFunction()
		{
		}

		public override string Name
		{
			get { return "MIN"; }
		}

		public override string Syntax
		{
			get { return "MIN(number1, number2, ...)"; }
		}

		public override string Description
		{
			get { return FunctionDescriptions.MinFunction; }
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

            // Leading DBNull types are skipped so the first real argument decides; a lone array is
            // judged by its element type below.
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

				// Element types that fit neither decimal nor double fall through to DateTime.
				if (TypeConverter.CanConvert(Types[0].GetElementType(), typeof(Double)))
					return typeof(double);

				return typeof(System.DateTime);
			}
			else
			{
				if (firstArg.Equals(typeof(Decimal)))
					return typeof(Decimal);

				if (TypeConverter.CanConvert(firstArg, typeof(Double)))
					return typeof(Double);

				// Any lead that is not decimal and cannot convert to double is treated as
				// DateTime. Validate is what limits such leads to DateTime, a lone array, or
				// DBNull.
				return typeof(System.DateTime);
			}
		}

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
					   
			// Only an exact decimal lead takes the decimal rule here. A type that merely converts
			// to decimal falls to the double test below.
			if (firstArg.Equals(typeof(Decimal)))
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
			else if (firstArg.Equals(typeof(System.DateTime)))
			{
				// A DateTime lead requires every other argument to be exactly DateTime or DBNull;
				// no conversion is allowed.
				for (int i = 1; i <= Types.GetUpperBound(0); i++)
				{
					if (!(Types[i].Equals(typeof(System.DateTime))  || Types[i].Equals(typeof(System.DBNull))))
					{
						VAL = false;
						InvalidArgument = i;
						break;
					}
				}
			}
			else if ((Types.GetUpperBound(0) == 0) && Types[0].IsArray)
			{
                
				// A lone array passes when its elements are decimal, DateTime or convertible to
				// double.
				if (!(TypeConverter.CanConvert(Types[0].GetElementType(), typeof(Double)) || Types[0].GetElementType().Equals(typeof(Decimal)) || Types[0].GetElementType().Equals(typeof(System.DateTime))))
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

		
		public override object Evaluate(object[] aValues)
		{
            
            // The family is picked again from the runtime values, skipping DBNull ones. If every
            // value is DBNull, valType stays DBNull and each branch then returns DBNull.Value.
            Type valType = aValues.GetValue(0).GetType();
            if (valType.Equals(typeof(System.DBNull)))
            {
                for (int i = 1; i <= aValues.GetUpperBound(0); i++)
			    {
				    if (!Convert.IsDBNull(aValues.GetValue(i)))
                    {
                        valType = aValues.GetValue(i).GetType();
                        break;
                    }
                }
            }

            object val;
            bool NullOnly;

            if (valType.Equals(typeof(Decimal)))
            {
                // MaxValue is only a placeholder: the NullOnly flag makes the first non-DBNull
                // value the starting minimum.
                decimal dMin = decimal.MaxValue;

                NullOnly = true;
			    for (int i = 0; i <= aValues.GetUpperBound(0); i++)
			    {
				    val = aValues.GetValue(i);
				    if (!Convert.IsDBNull(val))
				    {
					    if (NullOnly)
					    {
						    dMin = Convert.ToDecimal(val);
						    NullOnly = false;
					    }
					    else if (Convert.ToDecimal(val) < dMin)
						    dMin = Convert.ToDecimal(val);
				    }
			    }
			    // If NullOnly is still true, every value was DBNull, so the result is DBNull.Value
			    // and not the placeholder.
			    if (!NullOnly)
				    return dMin;
			    else
				    return System.DBNull.Value;
            }
			else if (TypeConverter.CanConvert(valType, typeof(Double)))
			{
				double dMin = Double.MaxValue;			

				NullOnly = true;
				for (int i = 0; i <= aValues.GetUpperBound(0); i++)
				{
					val = aValues.GetValue(i);
					if (!Convert.IsDBNull(val))
					{
                        // A NaN anywhere returns NaN immediately. Ordinary < comparisons with NaN
                        // are false, so without this the NaN would be skipped or kept depending on
                        // its position.
                        if (Double.IsNaN(Convert.ToDouble(val)))
                            return Double.NaN;

						// For MIN(DBNull, 5.0, 3.0), 5.0 starts the minimum, then 3.0 < 5.0
						// replaces it, so the result is 3.0.
						if (NullOnly)
						{
							dMin = Convert.ToDouble(val);
							NullOnly = false;
						}
						else if (Convert.ToDouble(val) < dMin)
							dMin = Convert.ToDouble(val);
					}
				}
				if (!NullOnly)
					return dMin;
				else
					return System.DBNull.Value;
			}
			else
			{
				// The remaining case is DateTime: values are converted with Convert.ToDateTime and
				// compared with DateTime.Compare.
				DateTime dtMin = DateTime.MaxValue;			

				NullOnly = true;
				for (int i = 0; i <= aValues.GetUpperBound(0); i++)
				{
					val = aValues.GetValue(i);
					if (!Convert.IsDBNull(val))
					{
						if (NullOnly)
						{
							dtMin = Convert.ToDateTime(val);
							NullOnly = false;
						}
						else if (DateTime.Compare(Convert.ToDateTime(val), dtMin) < 0)
							dtMin = Convert.ToDateTime(val);
					}
				}
				if (!NullOnly)
					return dtMin;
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
	}
}
