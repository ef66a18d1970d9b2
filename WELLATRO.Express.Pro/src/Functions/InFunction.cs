using System;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the In function
    /// </summary>
    [Serializable()]
    public class InFunction : Function
    {
        public InFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get { return "IN"; }
        }

        /// <summary>
        /// Returns the function syntax
        /// </summary>
        public override string Syntax
        {
            get { return "IN(string_ItemToFind, string_ListItem1, string_ListItem2, ...)"; }
        }

        /// <summary>
        /// Returns the function description
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.InFunction);
            }
        }

        /// <summary>
        /// Returns the function group type
        /// </summary>
        public override Constants.GroupType Group
        {
            get
            {
                return (Constants.GroupType.Lookup);
            }
        }

        /// <summary>
        /// Checks whether the function supports the given number of arguments or not
        /// </summary>
        /// <param name="nCount">Number of arguments</param>
        /// <returns>Boolean value to indicate whether function supports it or not</returns>
        public override bool MultArgsSupported(int nCount)
        {
            // Needs the item and at least one list entry. There is no upper limit.
            return (nCount >= 2);
        }

        /// <summary>
        /// Returns the return type of the function
        /// </summary>
        /// <param name="Types">Types of argument</param>
        /// <returns>The return type of the function</returns>
        public override Type GetReturnType(Type[] Types)
        {
            return typeof(Boolean);
        }

        /// <summary>
        /// Validates the function with the given types
        /// </summary>
        /// <param name="Types">Types to validate with</param>
        /// <param name="InvalidArgument">Index of the invalid argument</param>
        /// <returns>True if function can be validated, false otherwise</returns>
        public override bool Validate(Type[] Types, out Int32 InvalidArgument)
        {
            // Validate is overridden because the list can be passed either as separate arguments
            // or as one array.
            InvalidArgument = -1;
            bool blnResult = true;

            // The item to find must be a string or DBNull. Any other type fails at index 0.
            if (Types[0].Equals(typeof(string)) || Types[0].Equals(typeof(System.DBNull)))
            {
                // In the separate-argument form, the first list entry must be a string, and later
                // entries may also be DBNull.
                if (Types[1].Equals(typeof(string)))
                {
                    for (int n = 2; n <= Types.GetUpperBound(0); n++)
                    {
                        // The first entry that fails is reported, and the check stops there.
                        if (!Types[n].Equals(typeof(string)) && !Types[n].Equals(typeof(System.DBNull)))
                        {
                            blnResult = false;
                            InvalidArgument = n;
                            break;
                        }
                    }
                }
                else if ((Types.GetUpperBound(0) == 1) && Types[1].IsArray && !Types[1].GetElementType().Equals(typeof(string)))
                {
                    // A single array argument is only accepted when its elements are strings.
                    blnResult = false;
                    InvalidArgument = 1;
                }
            }
            else
            {
                blnResult = false;
                InvalidArgument = 0;
            }

            return (blnResult);
        }

        /// <summary>
        /// Evaluates the function
        /// </summary>
        /// <param name="Values">Values to evaluate</param>
        /// <param name="IsCaseSensitive">Boolean value to indicate whether case sensitet or not</param>
        /// <returns>Boolean value to indicate whether the item was found in the list</returns>
        public override object Evaluate(object[] Values, Boolean IsCaseSensitive)
        {
            Int32 n;
            Boolean blnResult = false;
            Array aValues;

            // A lone array argument is searched directly. Otherwise the trailing arguments are
            // copied into a new list without the item.
            if ((Values.GetUpperBound(0) == 1) && Values[1].GetType().IsArray)
            {
                aValues = (Array)Values[1];
            }
            else
            {
                aValues = new Object[Values.Length - 1];

                Array.Copy((Array)Values, 1, aValues, 0, Values.Length - 1);
            }

            // DBNull.ToString gives an empty string, so a DBNull item is compared as empty text.
            String strToFind = Values[0].ToString();

            for (n = 0; n <= aValues.GetUpperBound(0); n++)
            {
                // DBNull list entries never match. Case is ignored unless IsCaseSensitive is set,
                // so IN("b", "A", "B") is true case-insensitively.
                if (!Convert.IsDBNull(aValues.GetValue(n)) && String.Compare(strToFind, Convert.ToString(aValues.GetValue(n)), !IsCaseSensitive) == 0)
                {
                    blnResult = true;
                    // Stops at the first match, so duplicates in the list do not change the
                    // result.
                    break;
                }
            }

            return (blnResult);
        }

        /// <summary>
        /// Checks whether the value is nullable or not
        /// </summary>
        /// <param name="aValues">Values to validate</param>
        /// <returns>Boolean value to indicate whether vlaue is nullable or not</returns>
        public override bool IsNullable(object[] aValues)
        {
            bool blnResult = false;

            // Only a DBNull item marks the result as nullable. DBNull entries in the list do not.
            if (Convert.IsDBNull(aValues.GetValue(0)))
            {
                blnResult = true;
            }

            return (blnResult);
        }
    }
}
