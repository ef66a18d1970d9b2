/*
 * Implements built-in functions for an expression engine: MAX, ROUND, IIF/IF, AND/OR and a set of
 * date and time functions, each deriving from Function and supplying its name, syntax, description
 * and group. For each function, MultArgsSupported checks the argument count, InputTypeSupported or
 * Validate check argument types, and GetReturnType reports the result type from those types.
 * Evaluate then works on the runtime values. DBNull is accepted in many argument slots and is
 * usually skipped or passed through rather than refused. Integer-coded enum arguments are checked
 * to be whole numbers naming a defined member before they are cast.
 */
using System;
using WELLATRO.Express.Pro.res;

namespace WELLATRO.Express.Pro.Functions
{
	//MAX
    	[Serializable]
	public class MaxFunction : Function
	{
		#region Constructors
		/// <summary>
		/// Returns the largest non-DBNull argument, with the comparison family (Decimal, Double or
		/// DateTime) chosen from the first argument that is not DBNull. GetReturnType and Validate
		/// also accept a lone array argument and judge it by its element type.
		/// </summary>
		public MaxFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "MAX";
			}
		}
		override public string Syntax
		{
			get
			{
				return("MAX(number1, number2, ...)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.MaxFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.MathAndStat;
			}
		}
		#endregion

		#region Public Methods
		public override bool MultArgsSupported(int nCount)
		{
			return (nCount > 0);
		}

		public override System.Type GetReturnType(Type[] Types)
		{
			// T starts as the first argument's type. Unless the call is a lone array, a leading
			// DBNull is replaced by the first later non-DBNull type, so a null in front does not
			// fix the result type. If all arguments are DBNull, T stays DBNull.
			Type T = Types[0];

			if((Types.GetUpperBound(0) != 0) || (Types[0].IsArray == false))
			{
				if(T.Equals(typeof(System.DBNull)))
				{
					for(Int32 he = 1; he <= Types.GetUpperBound(0); he++)
					{
						if(!Types[he].Equals(typeof(System.DBNull)))
						{
							T = Types[he];
							break;
						}
					}
				}
			}

			// A lone array is typed by its element type. Decimal is tested before Double
			// convertibility, so a Decimal element type yields Decimal whatever the convertibility
			// check would say.
			if(Types.GetUpperBound(0) == 0 && Types[0].IsArray == true)
			{
				if(Types[0].GetElementType().Equals(typeof(Decimal)))
				{
					return typeof(Decimal);
				}

				if(TypeConverter.CanConvert(Types[0].GetElementType(), typeof(Double)))
				{
					return typeof(Double);
				}
				if(Types[0].GetElementType().Equals(typeof(DateTime)))
				{
					return typeof(DateTime);
				}
			}
			else if(T.Equals(typeof(Decimal)))
			{
				return typeof(Decimal);
			}
			else if(TypeConverter.CanConvert(T, typeof(Double)))
			{
				return typeof(Double);
			}
			else if(T.Equals(typeof(DateTime)))
			{
				return typeof(DateTime);
			}
			// Any type that matched none of the branches above, scalar or array element, falls
			// through to here and is reported as DateTime.
			return typeof(DateTime);
		}

		override public bool Validate(Type[] Types, out Int32 InvalidArgument)
		{
			// InvalidArgument stays -1 on success. On failure it holds the index of the first
			// offending argument.
			InvalidArgument = -1;
			bool bRetVal = true;

			// As in GetReturnType, the first non-DBNull type chooses which family every other
			// argument is checked against.
			Type T = Types[0];
			Int32 i;

			if(T.Equals(typeof(System.DBNull)))
			{
				for(i = 1; i <= Types.GetUpperBound(0); i++)
				{
					if(!Types[i].Equals(typeof(System.DBNull)))
					{
						T = Types[i];
						break;
					}
				}
			}

			// Checks start at index 1 even when T came from a later argument, and DBNull passes in
			// every family. Example: (DBNull, Decimal, String) sets T to Decimal, and the check
			// fails at index 2 if String cannot convert to Decimal.
			if(T.Equals(typeof(Decimal)))
			{
				for(i = 1; i <= Types.GetUpperBound(0); i++)
				{
					if(!TypeConverter.CanConvert(Types[i], typeof(Decimal)) && !Types[i].Equals(typeof(System.DBNull)))
					{
						bRetVal = false;
						InvalidArgument = i;
						break;
					}
				}
			}
			else if(TypeConverter.CanConvert(T, typeof(System.Double)))
			{
				for(i = 1; i <= Types.GetUpperBound(0); i++)
				{
					if(!TypeConverter.CanConvert(Types[i], typeof(Double)) && !Types[i].Equals(typeof(System.DBNull)))
					{
						bRetVal = false;
						InvalidArgument = i;
						break;
					}
				}
			}
			else if(T.Equals(typeof(System.DateTime)))
			{
				// DateTime arguments must match the type exactly; no conversion is tried.
				for(i = 1; i <= Types.GetUpperBound(0); i++)
				{
					if(!Types[i].Equals(typeof(System.DateTime)) && !Types[i].Equals(typeof(System.DBNull)))
					{
						bRetVal = false;
						InvalidArgument = i;
						break;
					}
				}
			}
			else if (Types.GetUpperBound(0) == 0 && Types[0].IsArray == true)
			{
				// Reached only when T fits no scalar family. A lone array is accepted if its
				// elements are Double-convertible, Decimal or DateTime.
				if (!TypeConverter.CanConvert(Types[0].GetElementType(), typeof(System.Double)) &&
					!Types[0].GetElementType().Equals(typeof(System.Decimal)) &&
					!Types[0].GetElementType().Equals(typeof(System.DateTime)))
				{
					bRetVal = false;
					InvalidArgument = 0;
				}
			}
			else if(!T.Equals(typeof(System.DBNull)))
			{
				// A first type outside every family fails at index 0, while an all-DBNull list is
				// left valid.
				bRetVal = false;
				InvalidArgument = 0;
			}

			return bRetVal;
		}
		override public Object Evaluate(Object[] aValues)
		{
			// T is chosen as in Validate, from the first non-DBNull value, and fixes the
			// conversion used for every value.
			Type T = aValues.GetValue(0).GetType();
			int i;

			if(T == typeof(System.DBNull))
			{
				for(i = 1; i <= aValues.GetUpperBound(0); i++)
				{
					if(!Convert.IsDBNull(aValues.GetValue(i)))
					{
						T = aValues.GetValue(i).GetType();
						break;
					}
				}
			}

			if(T.Equals(typeof(Decimal)))
			{
				// bFirst records that no non-null value has been seen yet, so the MinValue seed is
				// never returned; the first non-null value replaces it. Example: (DBNull, 2m, 5m)
				// keeps 2m, then 5m is larger and is returned.
				decimal nRetVal = Decimal.MinValue;
				bool bFirst = true;

				for(i = 0; i <= aValues.GetUpperBound(0); i++)
				{
					object oValue = aValues.GetValue(i);

					if(!Convert.IsDBNull(oValue))
					{
						if(bFirst)
						{
							nRetVal = Convert.ToDecimal(oValue);
							bFirst = false;
						}
						else if(Convert.ToDecimal(oValue) > nRetVal)
						{
							nRetVal = Convert.ToDecimal(oValue);
						}
					}
				}

				if(!bFirst)
				{
					return nRetVal;
				}
			}
			else if(TypeConverter.CanConvert(T, typeof(System.Double)))
			{
				double nRetVal = Double.MinValue;
				bool bFirst = true;

				for(i = 0; i <= aValues.GetUpperBound(0); i++)
				{
					object oValue = aValues.GetValue(i);

					if(!Convert.IsDBNull(oValue))
					{
						// A NaN anywhere makes the whole result NaN at once. NaN compares false
						// with every number, so otherwise it would be kept if first and skipped if
						// later.
						if(Double.IsNaN(Convert.ToDouble(oValue)))
						{
							return Double.NaN;
						}

						if(bFirst)
						{
							nRetVal = Convert.ToDouble(oValue);
							bFirst = false;
						}
						else if(Convert.ToDouble(oValue) > nRetVal)
						{
							nRetVal = Convert.ToDouble(oValue);
						}
					}
				}

				if(!bFirst)
				{
					return nRetVal;
				}
			}
			else
			{
				// Every type that is neither Decimal nor Double-convertible is compared as
				// DateTime through Convert.ToDateTime.
				DateTime dRetVal = DateTime.MinValue;
				bool bFirst = true;

				for(i = 0; i <= aValues.GetUpperBound(0); i++)
				{
					object oValue = aValues.GetValue(i);

					if(!Convert.IsDBNull(oValue))
					{
						if(bFirst)
						{
							dRetVal = Convert.ToDateTime(oValue);
							bFirst = false;
						}
						else if(DateTime.Compare(Convert.ToDateTime(oValue), dRetVal) > 0)
						{
							dRetVal = Convert.ToDateTime(oValue);
						}
					}
				}

				if(!bFirst)
				{
					return dRetVal;
				}
			}

			// Reached only when every value is DBNull, since each branch returns as soon as it has
			// seen a non-null value.
			return DBNull.Value;
		}
		public override bool IsNullable(object[] Values)
		{
			return false;
		}

		public override bool UnfoldArray
		{
			get
			{
				return true;
			}
		}
		#endregion
	}

	//ROUND  - the same as ROUND(value, 0)
	[Serializable]
	public class RoundFunction : Function
	{
		#region Constructors
		/// <summary>
		/// Rounds a Decimal or Double, with an optional count of decimals and an optional rounding
		/// mode as third argument.
		/// </summary>
		public RoundFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "ROUND";
			}
		}
		override public string Syntax
		{
			get
			{
				return("ROUND(number, [decimals])");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.RoundFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.MathAndStat;
			}
		}
		#endregion

		#region Public Methods
		public override bool MultArgsSupported(int nCount)
		{
			return nCount == 1 || nCount == 2 || nCount == 3;
		}

		public override System.Type GetReturnType(Type[] Types)
		{
			// Only a Decimal first argument keeps Decimal; every other accepted type is rounded as
			// Double.
			if(Types[0].Equals(typeof(Decimal)))
			{
				return typeof(Decimal);
			}
			else
			{
				return typeof(Double);
			}
		}
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			// Indexes 0 and 1 take Decimal- or Double-convertible types or DBNull, and index 2
			// also takes a MidpointRounding value. Any other index is refused.
			bool bRetVal = false;
			switch(Index)
			{
				case 0:
					bRetVal = TypeConverter.CanConvert(Type, typeof(Decimal)) || TypeConverter.CanConvert(Type, typeof(Double)) || Type.Equals(typeof(System.DBNull));
				break;
				case 1:
					bRetVal = TypeConverter.CanConvert(Type, typeof(Decimal)) || TypeConverter.CanConvert(Type, typeof(Double)) || Type.Equals(typeof(System.DBNull));
					break;
				case 2:
					bRetVal = TypeConverter.CanConvert(Type, typeof(Decimal)) || TypeConverter.CanConvert(Type, typeof(Double)) || Type.Equals(typeof(MidpointRounding)) || Type.Equals(typeof(System.DBNull));
					break;
			}

			return bRetVal;
		}
		override public Object Evaluate(Object[] Values)
		{
			Type T = Values.GetValue(0).GetType();

			object oRetVal;

			// The mode comes either as a MidpointRounding value or as a number naming one.
			if (Values.Length == 3)
			{
				Double d;

				if (Values[2].GetType().Equals(typeof(System.MidpointRounding)))
				{
					d = Convert.ToDouble(Values[2]);
				}
				else
				{
					// Convert.ToInt32 rounds to the nearest integer, so comparing back with the
					// original value rejects fractions. For example, 1.0 gives 1 and passes, while
					// 1.5 gives 2, which differs, and throws. Enum.IsDefined then rejects whole
					// numbers such as -1 that name no MidpointRounding member.
					d = Convert.ToDouble(Convert.ToInt32(Values[2]));
					if (!d.Equals(Convert.ToDouble(Values[2])) || !Enum.IsDefined(typeof(System.MidpointRounding), (int)d))
					{
						throw new Exceptions.InvalidArgumentException();
					}
				}

				MidpointRounding mpr = (MidpointRounding)d;

				// Decimal input is rounded with the decimal overload so the result stays Decimal,
				// matching GetReturnType.
				if(Values.GetValue(0).GetType().Equals(typeof(Decimal)))
				{
					oRetVal = Math.Round(Convert.ToDecimal(Values[0]), Convert.ToInt32(Values[1]), mpr);
				}
				else
				{
					oRetVal = Math.Round(Convert.ToDouble(Values[0]), Convert.ToInt32(Values[1]), mpr);
				}
			}
			else if(Values.Length == 2)
			{

				if(Values.GetValue(0).GetType().Equals(typeof(Decimal)))
				{
					// The decimals count goes through Convert.ToInt32, so a fractional count such
					// as 1.5 becomes 2.
					oRetVal = Math.Round(Convert.ToDecimal(Values[0]), Convert.ToInt32(Values[1]));
				}
				else
				{
					oRetVal = Math.Round(Convert.ToDouble(Values[0]), Convert.ToInt32(Values[1]));
				}
			}
			else
			{
				if(Values.GetValue(0).GetType().Equals(typeof(Decimal)))
				{
					oRetVal = Math.Round(Convert.ToDecimal(Values[0]));
				}
				else
				{
					// Without a mode, Math.Round rounds midpoints to even, so 2.5 becomes 2 and
					// 3.5 becomes 4.
					oRetVal = Math.Round(Convert.ToDouble(Values[0]));
				}
			}
			return oRetVal;
		}
		#endregion
	}

	//IIF
	[Serializable]
	public class IIFFunction : Function
	{
		#region Constructors
		/// <summary>
		/// Chooses between two expressions by a Boolean condition. In Evaluate, only the chosen
		/// branch is passed through ExpressionEvaluateCommand.ExecuteIfNeeeded.
		/// </summary>
		public IIFFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "IIF";
			}
		}
		override public string Syntax
		{
			get
			{
				return("IIF(boolean_condition, expression1, expression2)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.IIFFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.Logical;
			}
		}
		#endregion

		#region Public Methods
		public override bool MultArgsSupported(int nCount)
		{
			return (nCount == 3);
		}
		public override System.Type GetReturnType(Type[] Types)
		{
			// The result is typed by the second argument alone, whatever the type of the third.
			return Types[1];
		}
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			// The condition must be Boolean or DBNull. Both branches accept any type here, and
			// their compatibility is checked in Validate.
			bool bRetVal = false;
			switch(Index)
			{
				case 0:
					bRetVal = (Type.Equals(typeof(Boolean)) || Type.Equals(typeof(System.DBNull)));
					break;
				case 1:
				case 2:
					bRetVal = true;
					break;
			}

			return bRetVal;
		}
		public override bool Validate(Type[] Types, out Int32 InvalidArgument)
		{
			// The two branch types are compared only when base.Validate succeeds, and a base
			// failure keeps the index it reported.
			if(base.Validate(Types, out InvalidArgument))
			{
				// The branches pass if either converts to the other or if either is DBNull.
				// Otherwise the third argument is reported as invalid.
				if(TypeConverter.CanConvert(Types[1], Types[2]) ||
					TypeConverter.CanConvert(Types[2], Types[1]) ||
					Types[1].Equals(typeof(System.DBNull)) || Types[2].Equals(typeof(System.DBNull)))
				{
					return true;
				}
				else
				{
					InvalidArgument = 2;
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		override public Object Evaluate(Object[] Values)
		{
			// The condition is resolved before use. False selects Values[2] and true selects
			// Values[1], and the branch not chosen is never passed to ExecuteIfNeeeded.
			bool r = Convert.ToBoolean(ExpressionEvaluateCommand.ExecuteIfNeeeded(Values[0]));

			if (!r)
			{
				return ExpressionEvaluateCommand.ExecuteIfNeeeded(Values[2]);
			}
			else
			{
				return ExpressionEvaluateCommand.ExecuteIfNeeeded(Values[1]);
			}
		}
		public override bool IsNullable(object[] Values)
		{
			// Nullable exactly when the resolved condition is DBNull; the branch values are not
			// inspected.
			object o = ExpressionEvaluateCommand.ExecuteIfNeeeded(Values[0]);
			if(Convert.IsDBNull(o))
			{
				return true;
			}
			return false;
		}
		#endregion
	}

	//IF
	[Serializable]
	public class IFFunction : IIFFunction
	{
		#region Constructors
		/// <summary>
		/// Behaves like IIF under another name. Only Name and Syntax differ, so Description, Group
		/// and all checks are inherited.
		/// </summary>
		public IFFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "IF";
			}
		}
		override public string Syntax
		{
			get
			{
				return("IF(boolean_condition, expression1, expression2)");
			}
		}
		#endregion
	}

	//AND
	[Serializable]
	public class AndFunction : Function
	{
		#region Constructors
		/// <summary>
		/// Combines Boolean arguments left to right through AndOperator.staticEvaluate, accepting
		/// DBNull in any position.
		/// </summary>
		public AndFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "AND";
			}
		}
		override public string Syntax
		{
			get
			{
				return("AND(boolean, boolean, ...)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.AndFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.Logical;
			}
		}
		#endregion

		#region Public Methods
		public override bool MultArgsSupported(int nCount)
		{
			return (nCount > 0);
		}
		public override System.Type GetReturnType(Type[] Types)
		{
			return typeof(System.Boolean);
		}
		override public bool Validate(Type[] Types, out Int32 InvalidArgument)
		{
			InvalidArgument = -1;
			bool bRetVal = true;
			// With a Boolean-convertible or DBNull first argument, every later argument must be
			// the same, and the first that is not is reported.
			if(TypeConverter.CanConvert(Types[0], typeof(Boolean)) || Types[0].Equals(typeof(System.DBNull)))
			{
				for(Int32 i = 1; i <= Types.GetUpperBound(0); i++)
				{
					if(!TypeConverter.CanConvert(Types[i], typeof(Boolean)) && !Types[i].Equals(typeof(System.DBNull)))
					{
						bRetVal = false;
						InvalidArgument = i;
						break;
					}
				}
			}
			else if (Types.GetUpperBound(0) == 0 && Types[0].IsArray == true)
			{
				// A lone array is accepted when its element type converts to Boolean.
				if (!TypeConverter.CanConvert(Types[0].GetElementType(), typeof(Boolean)))
				{
					bRetVal = false;
					InvalidArgument = 0;
				}
			}
			else
			{
				bRetVal = false;
				// Any other first argument fails at index 0.
				InvalidArgument = 0;
			}
			
			return bRetVal;
		}
		override public Object Evaluate(Object[] Values)
		{
			// The running result is folded with each next value as a pair, so AND(a, b, c) becomes
			// op(op(a, b), c).
			object oRetVal = Values[0];

			for(int i = 1; i <= Values.GetUpperBound(0); i++)
			{
				object[] oVals = {oRetVal, Values[i]};
				oRetVal = WELLATRO.Express.Pro.Operators.AndOperator.staticEvaluate(oVals);
				// Stops at the first combined result that is a non-null false and returns false;
				// later arguments are not combined. A DBNull result keeps the loop going.
				if (!Convert.IsDBNull(oRetVal))
				{
					if (Convert.ToBoolean(oRetVal) == false)
					{
						return false;
					}
				}
			}

			// With one argument the loop does not run, and that value is returned as it is.
			return oRetVal;
		}
		public override bool IsNullable(object[] Values)
		{
			return false;
		}

		public override bool UnfoldArray
		{
			get
			{
				return true;
			}
		}
		#endregion
	}

	//OR
	[Serializable]
	public class OrFunction : AndFunction
	{
		#region Constructors
		/// <summary>
		/// Inherits argument count, validation, return type, IsNullable and UnfoldArray from
		/// AndFunction, replacing only the naming properties and Evaluate.
		/// </summary>
		public OrFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "OR";
			}
		}
		override public string Syntax
		{
			get
			{
				return("OR(boolean, boolean, ...)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.OrFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.Logical;
			}
		}
		#endregion

		#region Public Methods
		override public Object Evaluate(Object[] Values)
		{
			object oRetVal = Values[0];

			for(int i = 1; i <= Values.GetUpperBound(0); i++)
			{
				object[] oVals = {oRetVal, Values[i]};
				// Mirrors the AND fold: OrOperator.staticEvaluate combines pairs, and the first
				// non-null true result ends the loop with true.
				oRetVal = WELLATRO.Express.Pro.Operators.OrOperator.staticEvaluate(oVals);
				if (!Convert.IsDBNull(oRetVal))
				{
					if (Convert.ToBoolean(oRetVal) == true)
					{
						return true;
					}
				}
			}

			return oRetVal;
		}
		#endregion
	}

	#region Date and Time functions

	//NOW [Date]
	[Serializable]
	public class NowFunction : Function
	{
		#region Constructors
		/// <summary>
		/// Takes no arguments and reads the local clock again at each evaluation.
		/// </summary>
		public NowFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "NOW";
			}
		}
		override public string Syntax
		{
			get
			{
				return("NOW()");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.NowFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		public override bool MultArgsSupported(int nCount)
		{
			return (nCount == 0);
		}
		public override System.Type GetReturnType(Type[] Types)
		{
			return typeof(System.DateTime);
		}
		override public Object Evaluate(Object[] Values)
		{
			return DateTime.Now;
		}

        /// <summary>
        /// Returns null for every input stack, as does each date and time function in this file.
        /// </summary>
        override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}

	//TODAY [Date]
	[Serializable]
	public class TodayFunction : Function
	{
		#region Constructors
		public TodayFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "TODAY";
			}
		}
		override public string Syntax
		{
			get
			{
				return("TODAY()");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.TodayFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		public override bool MultArgsSupported(int nCount)
		{
			return (nCount == 0);
		}
		public override System.Type GetReturnType(Type[] Types)
		{
			return typeof(System.DateTime);
		}
		override public Object Evaluate(Object[] Values)
		{
			// DateTime.Today is the local date with its time part at midnight.
			return DateTime.Today;
		}

        override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}

	//YEAR [Number]
	[Serializable]
	public class YearFunction : Function
	{
		#region Constructors
		/// <summary>
		/// Returns the year of a single DateTime argument.
		/// </summary>
		public YearFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "YEAR";
			}
		}
		override public string Syntax
		{
			get
			{
				return("YEAR(date)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.YearFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			// Only index 0 is checked, and it accepts only DateTime or DBNull. Any other index is
			// refused, and the other date-part functions below use the same rule.
			if(Index == 0)
			{
				if(Type.Equals(typeof(DateTime)) || Type.Equals(typeof(System.DBNull)))
				{
					return true;
				}
			}

			return false;
		}
		override public Object Evaluate(Object[] Values)
		{
			return Convert.ToDateTime(Values[0]).Year;
		}

        override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}

	//MONTH [Long]
	[Serializable]
	public class MonthFunction : Function
	{
		#region Constructors
		public MonthFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "MONTH";
			}
		}
		override public string Syntax
		{
			get
			{
				return("MONTH(date)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.MonthFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			if(Index == 0)
			{
				if(Type.Equals(typeof(DateTime)) || Type.Equals(typeof(System.DBNull)))
				{
					return true;
				}
			}

			return false;
		}
		override public Object Evaluate(Object[] Values)
		{
			// The month is in the range 1 to 12.
			return Convert.ToDateTime(Values[0]).Month;
		}

        override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}

	//DAY [Long]
	[Serializable]
	public class DayFunction : Function
	{
		#region Constructors
		public DayFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "DAY";
			}
		}
		override public string Syntax
		{
			get
			{
				return("DAY(date)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.DayFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			if(Index == 0)
			{
				if(Type.Equals(typeof(DateTime)) || Type.Equals(typeof(System.DBNull)))
				{
					return true;
				}
			}

			return false;
		}
		override public Object Evaluate(Object[] Values)
		{
			// The day of the month is in the range 1 to 31.
			return Convert.ToDateTime(Values[0]).Day;
		}

        override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}

	//WEEKDAY [Long]
	[Serializable]
	public class WeekDayFunction : Function
	{
		#region Constructors
		public WeekDayFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "WEEKDAY";
			}
		}
		override public string Syntax
		{
			get
			{
				return("WEEKDAY(date)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.WeekDayFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			if(Index == 0)
			{
				if(Type.Equals(typeof(DateTime)) || Type.Equals(typeof(System.DBNull)))
				{
					return true;
				}
			}

			return false;
		}
		override public Object Evaluate(Object[] Values)
		{
			// Returns a DayOfWeek enum value rather than an integer, where Sunday is 0 and
			// Saturday is 6.
			return Convert.ToDateTime(Values[0]).DayOfWeek;
		}

        override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}

	//HOUR [Long]
	[Serializable]
	public class HourFunction : Function
	{
		#region Constructors
		public HourFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "HOUR";
			}
		}
		override public string Syntax
		{
			get
			{
				return("HOUR(date)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.HourFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			if(Index == 0)
			{
				if(Type.Equals(typeof(DateTime)) || Type.Equals(typeof(System.DBNull)))
				{
					return true;
				}
			}

			return false;
		}
		override public Object Evaluate(Object[] Values)
		{
			// The hour is in 24-hour form, 0 to 23.
			return Convert.ToDateTime(Values[0]).Hour;
		}

        override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}

	//MINUTE [Long]
	[Serializable]
	public class MinuteFunction : Function
	{
		#region Constructors
		public MinuteFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "MINUTE";
			}
		}
		override public string Syntax
		{
			get
			{
				return("MINUTE(date)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.MinuteFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			if(Index == 0)
			{
				if(Type.Equals(typeof(DateTime)) || Type.Equals(typeof(System.DBNull)))
				{
					return true;
				}
			}

			return false;
		}
		override public Object Evaluate(Object[] Values)
		{
			// The minute is in the range 0 to 59.
			return Convert.ToDateTime(Values[0]).Minute;
		}

        override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}

	//SECOND [Long]
	[Serializable]
	public class SecondFunction : Function
	{
		#region Constructors
		public SecondFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "SECOND";
			}
		}
		override public string Syntax
		{
			get
			{
				return("SECOND(date)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.SecondFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			if(Index == 0)
			{
				if(Type.Equals(typeof(DateTime)) || Type.Equals(typeof(System.DBNull)))
				{
					return true;
				}
			}

			return false;
		}
		override public Object Evaluate(Object[] Values)
		{
			// The second is in the range 0 to 59, and fractions of a second are dropped.
			return Convert.ToDateTime(Values[0]).Second;
		}

        override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}

	//DATEADD [Date]
	[Serializable]
	public class DateAddFunction : Function
	{
		#region Constructors
		/// <summary>
		/// Adds a number of interval units to a date through
		/// Microsoft.VisualBasic.DateAndTime.DateAdd.
		/// </summary>
		public DateAddFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "DATEADD";
			}
		}
		override public string Syntax
		{
			get
			{
				return("DATEADD(interval, number, date)");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.DateAddFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		public override bool MultArgsSupported(int nCount)
		{
			return (nCount == 3);
		}
		public override System.Type GetReturnType(Type[] Types)
		{
			return typeof(System.DateTime);
		}
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			bool bRetVal = false;
			switch(Index)
			{
				case 0:
					// The interval accepts a number, a Constants.DateInterval value or a string,
					// but not DBNull, unlike the number and date arguments.
					bRetVal = TypeConverter.CanConvert(Type, typeof(Decimal)) ||
						TypeConverter.CanConvert(Type, typeof(Double)) ||
						Type.Equals(typeof(Constants.DateInterval)) ||
						Type.Equals(typeof(System.String));
					break;
				case 1:
					bRetVal = TypeConverter.CanConvert(Type, typeof(Decimal)) ||
						TypeConverter.CanConvert(Type, typeof(Double)) ||
						Type.Equals(typeof(System.DBNull));
					break;
				case 2:
					bRetVal = Type.Equals(typeof(DateTime)) || Type.Equals(typeof(System.DBNull));
					break;
			}

			return bRetVal;
		}
		override public Object Evaluate(Object[] Values)
		{
			// bStr chooses between the string overload of DateAdd and the enum overload. i carries
			// the enum code and s carries the string.
			bool bStr = Values[0].GetType().Equals(typeof(string));
			double i = 0;
			string s = "";

			if(Values[0].GetType().Equals(typeof(Constants.DateInterval)))
			{
				i = Convert.ToDouble(Values[0]);
			}
			else if (bStr == false)
			{
				// Uses the same whole-number test as ROUND: 2.0 passes, while 2.5 fails as a
				// fraction. A whole number naming no Constants.DateInterval member also throws.
				i = Convert.ToDouble(Convert.ToInt32(Values[0]));
				if (!i.Equals(Convert.ToDouble(Values[0])) || !Enum.IsDefined(typeof(Constants.DateInterval), (int)i))
				{
					throw new Exceptions.InvalidArgumentException();
				}
			}
			else
			{
				s = Convert.ToString(Values[0]);
			}

			double d = Convert.ToDouble(Values[1]);
			DateTime dt = Convert.ToDateTime(Values[2]);

			try
			{
				if (bStr == true)
				{
					dt = Microsoft.VisualBasic.DateAndTime.DateAdd(s, d, dt);
				}
				else
				{
					// The Constants.DateInterval code is cast to the Visual Basic enum by numeric
					// value alone, so the two enums must keep the same numbering.
					dt = Microsoft.VisualBasic.DateAndTime.DateAdd((Microsoft.VisualBasic.DateInterval)i, d, dt);
				}
			}
			catch(ArgumentException)
			{
				// The catch also covers System.ArgumentOutOfRangeException, a subclass of
				// ArgumentException, and rethrows as the library's own
				// ArgumentOutOfRangeException.
				throw new Exceptions.ArgumentOutOfRangeException();
			}

			return dt;
		}

       override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}

	//DATEDIFF [Number]
	[Serializable]
	public class DateDiffFunction : Function
	{
		#region Constructors
		/// <summary>
		/// Computes the difference between two dates in a chosen interval through
		/// Microsoft.VisualBasic.DateAndTime.DateDiff, with optional week-start and first-week
		/// settings.
		/// </summary>
		public DateDiffFunction() : base()
		{
		}
		#endregion

		#region Properties
		override public string Name
		{
			get
			{
				return "DATEDIFF";
			}
		}
		override public string Syntax
		{
			get
			{
				return("DATEDIFF(interval, date1, date2 [, firstdayofweek [,firstweekofyear]])");
			}
		}
		override public string Description
		{
			get
			{
				return FunctionDescriptions.DateDiffFunction;
			}
		}
		override public Constants.GroupType Group
		{
			get
			{
				return Constants.GroupType.DateAndTime;
			}
		}
		#endregion

		#region Public Methods
		public override bool MultArgsSupported(int nCount)
		{
			return (nCount >= 3 && nCount <= 5);
		}
		protected override bool InputTypeSupported(Type Type, int Index)
		{
			bool bRetVal = false;
			switch(Index)
			{
				case 0:
					// Index 0 takes the same three interval forms as DATEADD. Indexes 3 and 4 take
					// a number or the matching Constants enum, and none of these three accepts
					// DBNull.
					bRetVal = TypeConverter.CanConvert(Type, typeof(Double)) ||
						Type.Equals(typeof(Constants.DateInterval)) ||
						Type.Equals(typeof(System.String));
					break;
				case 1:
				case 2:
					bRetVal = Type.Equals(typeof(DateTime)) || Type.Equals(typeof(System.DBNull));
					break;
				case 3:
					bRetVal = TypeConverter.CanConvert(Type, typeof(Double)) ||
						Type.Equals(typeof(Constants.FirstDayOfWeek));
					break;
				case 4:
					bRetVal = TypeConverter.CanConvert(Type, typeof(Double)) ||
						Type.Equals(typeof(Constants.FirstWeekOfYear));
					break;
			}

			return bRetVal;
		}
		public override System.Type GetReturnType(Type[] Types)
		{
			return typeof(System.Int32);
		}
		override public Object Evaluate(Object[] Values)
		{
			bool bStr = Values[0].GetType().Equals(typeof(string));
			double i = 0;
			string s = "";

			if(Values[0].GetType().Equals(typeof(Constants.DateInterval)))
			{
				i = Convert.ToDouble(Values[0]);
			}
			else if (bStr == false)
			{
				// Rejects fractional or undefined interval codes, exactly as in DATEADD.
				i = Convert.ToDouble(Convert.ToInt32(Values[0]));
				if (!i.Equals(Convert.ToDouble(Values[0])) || !Enum.IsDefined(typeof(Constants.DateInterval), (int)i))
				{
					throw new Exceptions.InvalidArgumentException();
				}
			}
			else
			{
				s = Convert.ToString(Values[0]);
			}


			double fdow;
			Microsoft.VisualBasic.FirstDayOfWeek fday;
			// GetUpperBound(0) >= 3 means four or five arguments, so the week-start argument is
			// present.
			if (Values.GetUpperBound(0) >= 3)
			{
				if (Values[3].GetType().Equals(typeof(Constants.FirstDayOfWeek)))
				{
					fdow = Convert.ToDouble(Values[3]);
				}
				else
				{
					fdow = Convert.ToDouble(Convert.ToInt32(Values[3]));
					if (!fdow.Equals(Convert.ToDouble(Values[3])) || !Enum.IsDefined(typeof(Constants.FirstDayOfWeek), (int)fdow))
					{
						throw new Exceptions.InvalidArgumentException();
					}
				}

				fday = (Microsoft.VisualBasic.FirstDayOfWeek)fdow;
			}
			else
			{
				// Without that argument, weeks start on Sunday.
				fday = Microsoft.VisualBasic.FirstDayOfWeek.Sunday;
			}

			double fwoy;
			Microsoft.VisualBasic.FirstWeekOfYear fwek;
			// Only a five-argument call supplies the first-week rule; otherwise the week
			// containing January 1 counts as the first.
			if (Values.GetUpperBound(0) == 4)
			{
				if (Values[4].GetType().Equals(typeof(Constants.FirstWeekOfYear)))
				{
					fwoy = Convert.ToDouble(Values[4]);
				}
				else
				{
					fwoy = Convert.ToDouble(Convert.ToInt32(Values[4]));
					if (!fwoy.Equals(Convert.ToDouble(Values[4])) || !Enum.IsDefined(typeof(Constants.FirstWeekOfYear), (int)fwoy))
					{
						throw new Exceptions.InvalidArgumentException();
					}
				}

				// Cast by numeric value, as with the interval, so Constants.FirstWeekOfYear must
				// keep the Visual Basic numbering.
				fwek = (Microsoft.VisualBasic.FirstWeekOfYear)fwoy;
			}
			else
			{
				fwek = Microsoft.VisualBasic.FirstWeekOfYear.Jan1;
			}

			DateTime dt1 = Convert.ToDateTime(Values[1]);
			DateTime dt2 = Convert.ToDateTime(Values[2]);

			long diff = 0;

			try
			{
				if (bStr == true)
				{
					diff = Microsoft.VisualBasic.DateAndTime.DateDiff(s, dt1, dt2, fday, fwek);
				}
				else
				{
					diff = Microsoft.VisualBasic.DateAndTime.DateDiff((Microsoft.VisualBasic.DateInterval)i, dt1, dt2, fday, fwek);
				}
			}
			catch(ArgumentException)
			{
				throw new Exceptions.ArgumentOutOfRangeException();
			}

			// The Int64 difference is narrowed to Int32 to match GetReturnType. A value outside
			// the Int32 range makes Convert.ToInt32 throw OverflowException.
			int nRetVal = Convert.ToInt32(diff);

			return nRetVal;
		}

        override public PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            return null;
        }
		#endregion
	}
	#endregion
}
