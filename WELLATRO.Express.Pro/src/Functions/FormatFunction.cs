using System;
using WELLATRO.Express.Pro.Constants;

namespace WELLATRO.Express.Pro.Functions
{
    /// <summary>
    /// Implements the Format function
    /// </summary>
    [Serializable()]
    public class FormatFunction : Function
    {
        public FormatFunction()
        {
        }

        /// <summary>
        /// Returns the function name
        /// </summary>
        public override string Name
        {
            get { return "FORMAT"; }
        }

        /// <summary>
        /// Returns the formula syntax
        /// </summary>
        public override string Syntax
        {
            get { return "FORMAT(number, style)"; }
        }

        /// <summary>
        /// Returns the function description
        /// </summary>
        public override string Description
        {
            get
            {
                return (res.FunctionDescriptions.FormatFunction);
            }
        }

        /// <summary>
        /// Returns the function group type
        /// </summary>
        public override Constants.GroupType Group
        {
            get
            {
                return (GroupType.Text);
            }
        }

        /// <summary>
        /// Checks whether the function supports the given number of arguments or not
        /// </summary>
        /// <param name="nCount">Number of argumnets</param>
        /// <returns>Boolean value to indicate whether the function supports it</returns>
        public override bool MultArgsSupported(int nCount)
        {
            // The style is optional. With a single argument, the value is formatted with an empty
            // style.
            return (nCount == 1 || nCount == 2);
        }

        /// <summary>
        /// Returns the return type of the function
        /// </summary>
        /// <param name="Types">Types of arguments</param>
        /// <returns>The return type of the function</returns>
        public override Type GetReturnType(Type[] Types)
        {
            return typeof(String);
        }

        /// <summary>
        /// Checks if the given type is supported for argument at the given index
        /// </summary>
        /// <param name="Type">Data type to check</param>
        /// <param name="Index">Index</param>
        /// <returns>Boolean to indicate whether the given type is supported or not </returns>
        protected override bool InputTypeSupported(Type Type, int Index)
        {
            bool blnResult = false;
            switch (Index)
            {
                case 0:
                    // The value may be numeric, a DateTime or DBNull. Text is not accepted at this
                    // position.
                    blnResult = TypeConverter.CanConvert(Type, typeof(decimal)) ||
                                TypeConverter.CanConvert(Type, typeof(double)) ||
                                Type.Equals(typeof(System.DateTime)) ||
                                Type.Equals(typeof(System.DBNull));
                    break;
                case 1:
                    blnResult = Type.Equals(typeof(string)) ||
                                Type.Equals(typeof(System.DBNull));
                    break;
            }

            return (blnResult);
        }

        /// <summary>
        /// Evaluates the function
        /// </summary>
        /// <param name="Values">Values to evaluate</param>
        /// <returns>Results of the function as string</returns>
        public override object Evaluate(object[] Values)
        {
            object Expression = Values[0];
            String strStyle = "";

            // An upper bound of 1 means the style argument is present.
            if (Values.GetUpperBound(0) == 1)
                strStyle = Convert.ToString(Values[1]);

            // The style follows Visual Basic Format rules. For example, 1.5 with the style "0.00"
            // gives "1.50".
            String strResult = Microsoft.VisualBasic.Strings.Format(Expression, strStyle);

            return (strResult);
        }

        /// <summary>
        /// Returns the linearized polynom of the function
        /// </summary>
        /// <param name="aValueStack">Arguments as PolynomLinear stack</param>
        /// <returns>The linearized polynom</returns>
        public override PolynomLinear Linearize(System.Collections.Generic.List<PolynomLinear> aValueStack)
        {
            // Returns null, so there is no linear form for this function.
            return (null);
        }
    }
}
