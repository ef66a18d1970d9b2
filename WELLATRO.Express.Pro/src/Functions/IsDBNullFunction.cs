using System;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the IsDBNull function
    /// </summary>
    [Serializable()]
    public class IsDBNullFunction : Function
    {
        public IsDBNullFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get
            {
                return "IsDBNull";
            }
        }

        /// <summary>
        /// Returns the formula syntax
        /// </summary>
        public override string Syntax
        {
            get
            {
                return "IsDBNull(object)";
            }
        }

        /// <summary>
        /// Returns the description of the function
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.IsDBNullFunction);
            }
        }

        /// <summary>
        /// Returns the function group type
        /// </summary>
        public override Constants.GroupType Group
        {
            get
            {
                return (Constants.GroupType.Logical);
            }
        }

        /// <summary>
        /// Checks whether the function supports the given number of arguments or not
        /// </summary>
        /// <param name="nCount">Number of arguments</param>
        /// <returns>Boolean value to indicate whether the functions supports it or not</returns>
        public override bool MultArgsSupported(int nCount)
        {
            // Takes exactly one argument.
            return (nCount == 1);
        }

        /// <summary>
        /// Returns the return type of the function
        /// </summary>
        /// <param name="Types">Given types to calculate return type</param>
        /// <returns>Type of return</returns>
        public override Type GetReturnType(Type[] Types)
        {
            return typeof(bool);
        }

        /// <summary>
        /// Checks if the given types is supported for arguments at given index
        /// </summary>
        /// <param name="Type">Data type to check</param>
        /// <param name="Index">Index</param>
        /// <returns>True for supported type and false for unsupported</returns>
        protected override bool InputTypeSupported(Type Type, int Index)
        {
            // Every type except object itself derives from object. Any concrete argument type,
            // including DBNull, passes, but arrays are rejected.
            return (Type.IsSubclassOf(typeof(object)) && !Type.IsArray);
        }

        /// <summary>
        /// Evaluates the function
        /// </summary>
        /// <param name="Values">Values to evaluate</param>
        /// <returns>Results of function as boolean</returns>
        public override object Evaluate(object[] Values)
        {
            // True only for DBNull.Value. A plain null reference is not DBNull and gives false.
            return Convert.IsDBNull(Values[0]);
        }

        /// <summary>
        /// Cehcks whether the given values is nullable or not
        /// </summary>
        /// <param name="aValues">Values</param>
        /// <returns>Boolean value to indicate whether given values are nullable or not</returns>
        public override bool IsNullable(object[] aValues)
        {
            // Always false, so a DBNull argument does not make this result nullable. A real true
            // or false is returned for it.
            return false;
        }

        /// <summary>
        /// Returns the linearized polynom of the function
        /// </summary>
        /// <param name="aParams">Arguments as PolynomLinear stack</param>
        /// <returns>The linearized polynom</returns>
        public override PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aParams)
        {
            // Returns null, so there is no linear form for this function.
            return (null);
        }
    }
}
