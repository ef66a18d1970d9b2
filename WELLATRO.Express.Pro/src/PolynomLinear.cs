/*
 * Represents a linear expression as per-variable coefficients plus a constant term, so operator
 * nodes can fold a parsed expression into coefficient form. The static combinators (Sum, Minus,
 * Multiply, Divide, Power) alter one or both arguments in place and return one of them, or null
 * when the result would not be linear, so arguments passed in should be treated as consumed.
 * Coefficient and constant arithmetic goes through shared operator instances, so the same type
 * rules as expression evaluation apply; PlusOperator, for example, yields decimal when either side
 * is long or decimal and double otherwise.
 */
using System;
using System.Collections.Generic;
using WELLATRO.Express.Pro.Operators;
using WELLATRO.Express.Pro.Exceptions;
using System.Collections;

namespace WELLATRO.Express.Pro
{
    public class PolynomLinear
    {
        /// <summary>
        /// Maps a variable name to its coefficient; a key whose coefficient equals zero still
        /// counts as constant in IsConstant.
        /// </summary>
        internal readonly Hashtable Coeffs;
        internal object Constant;
        internal PolynomLinear(object oConstant)
        {
            Coeffs = new Hashtable();
            this.Constant = oConstant;
        }
        /// <summary>
        /// Builds a leaf: a literal or named constant becomes the constant term, and a variable
        /// becomes coefficient 1 under sName with constant 0d; any other item type yields the plain
        /// constant 0d.
        /// </summary>
        internal PolynomLinear(ItemInfo item, string sName)
        {
            Coeffs = new Hashtable();
            this.Constant = 0d;
            switch (item.type)
            {
                case ItemType.Literal:
                    this.Constant = item.itemValue; break;
                case ItemType.Constant:
                    this.Constant = item.GetConstant().Value; break;
                case ItemType.Variable:
                    Coeffs.Add(sName, 1d); break;
            }
        }
        /// <summary>
        /// For coefficients {x:2} and constant 3 this gives "2*x + 3"; terms follow Hashtable
        /// order, which is not fixed.
        /// </summary>
        public override string ToString()
        {
            string sRes = string.Empty;
            foreach (DictionaryEntry item in Coeffs)
            {
                sRes = sRes + item.Value.ToString() + "*" + item.Key.ToString() + " + ";
            }
            if (this.Constant != null)
                sRes = sRes + this.Constant.ToString();
            return sRes;
        }
        /// <summary>
        /// Returns null when both sides have a variable term, because the product would be
        /// quadratic. For 3 * (2x + 1), Arg2 is scaled by 3 to 6x + 3 and Arg2 is returned.
        /// </summary>
        public static PolynomLinear Multiply(PolynomLinear Arg1, PolynomLinear Arg2)
        {
            PolynomLinear res = null;
            if (Arg1.IsConstant())
            {
                if (Arg2.IsConstant())
                {
                    Arg2.MultiplyConstant(Arg1.Constant);
                }
                else
                {
                    Arg2.MultiplyPolinom(Arg1);
                }
                res = Arg2;
            }
            else
            {
                if (Arg2.IsConstant())
                {
                    Arg1.MultiplyPolinom(Arg2);
                    res = Arg1;
                }
            }
            return res;
        }
        /// <summary>
        /// Only a constant divisor is accepted; otherwise null. For (4x + 2) / 2, Arg1 becomes 2x +
        /// 1 and is returned.
        /// </summary>
        public static PolynomLinear Divide(PolynomLinear Arg1, PolynomLinear Arg2)
        {
            PolynomLinear res = null;
            if (Arg2.IsConstant())
            {
                if (Arg1.IsConstant())
                {
                    Arg1.DivideConstant(Arg2.Constant);
                }
                else
                {
                    Arg1.DividePolinom(Arg2);
                }
                res = Arg1;
            }
            return res;
        }
        /// <summary>
        /// Handles constant^constant, p^1 (p returned unchanged) and p^0 (coefficients zeroed, then
        /// the constant raised to 0); every other combination returns null.
        /// </summary>
        public static PolynomLinear Power(PolynomLinear Arg1, PolynomLinear Arg2)
        {
            PolynomLinear res = null;
            if (Arg1.IsConstant() && Arg2.IsConstant())
            {
                Arg1.PowerConstant( Arg2.Constant);
                res = Arg1;
            }
            else 
            {
                if (!Arg1.IsConstant() && Arg2.IsConstant() && EqualConstant(Arg2.Constant, 1d))
                {
                    res = Arg1;
                }
                else
                {
                    if (!Arg1.IsConstant() && Arg2.IsConstant() && EqualConstant(Arg2.Constant, 0d))
                    {
                        Arg1.MultiplyPolinom( new PolynomLinear(0d));
                        Arg1.PowerConstant(Arg2.Constant);
                        res = Arg1;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// The constant side is added into the other side, which is returned; with two variable
        /// sides, Arg2's terms are merged into Arg1.
        /// </summary>
        public static PolynomLinear Sum(PolynomLinear Arg1, PolynomLinear Arg2)
        {
            PolynomLinear res = null;
            if (Arg1.IsConstant())
            {
                Arg2.AddConstant(Arg1.Constant);
                res = Arg2;
            }
            else
            {
                if (Arg2.IsConstant())
                {
                    Arg1.AddConstant(Arg2.Constant);
                }
                else
                {
                    Arg1.AddPolinom(Arg2);
                }
                res = Arg1;
            }
            return res;
        }
        /// <summary>
        /// Any null entry makes the whole sum null, so a failed linearization of one term
        /// propagates; an empty list also returns null. Otherwise the items are folded left with
        /// the two-argument Sum.
        /// </summary>
        public static PolynomLinear Sum(List<PolynomLinear> aArg)
        {
            PolynomLinear res = null;
            foreach (PolynomLinear item in aArg)
            {
                if (item == null)
                    return null;
            }
            foreach (PolynomLinear item in new ArrayList(aArg))
            {
                if (res == null)
                    res = item;
                else
                    res = PolynomLinear.Sum(res, item);
            }
            return res;
        }
        /// <summary>
        /// Negates Arg2 in place, then adds it into Arg1, so both arguments change. For (5x + 1) -
        /// (2x + 3) the result is 3x - 2.
        /// </summary>
        public static PolynomLinear Minus(PolynomLinear Arg1, PolynomLinear Arg2)
        {
            Arg2.MinusModifierPolynom();
            Arg1.AddPolinom(Arg2);
            return Arg1;
        }

        /// <summary>
        /// True when every coefficient equals 0 under IsEqualToOperator, including when there are
        /// no coefficients at all.
        /// </summary>
        public bool IsConstant()
        {
            if (Coeffs == null)
                return true;
            foreach (DictionaryEntry item in Coeffs)
            {
                if (!EqualConstant(item.Value, 0d))
                    return false;
            }
            return true;
        }

        #region Internal operations

        /// <summary>
        /// Adds matching coefficients with PlusOperator and copies new ones, then adds the
        /// constants; {x:1} + {x:2, y:1} gives {x:3, y:1}.
        /// </summary>
        internal void AddPolinom(PolynomLinear oPL)
        {
            foreach (DictionaryEntry item in oPL.Coeffs)
            {
                if (Coeffs.ContainsKey(item.Key))
                {
                    Coeffs[item.Key] = operatorPlus.Evaluate( Coeffs[item.Key], item.Value);
                }
                else
                {
                    Coeffs.Add(item.Key, item.Value);
                }
            }
            this.AddConstant(oPL.Constant);
        }
        internal void AddConstant(object oObj)
        {
            this.Constant = operatorPlus.Evaluate( this.Constant, oObj);
        }
        /// <summary>
        /// Throws NonLinearExpression when both sides have variable terms. The final
        /// MultiplyConstant scales this constant by the other's constant, so (2x + 3) * 4 gives
        /// coefficient 8 and constant 12.
        /// </summary>
        internal void MultiplyPolinom(PolynomLinear oPL)
        {
            if (!oPL.IsConstant() && !this.IsConstant())
            {
                throw new NonLinearExpression();
            }
            if (oPL.IsConstant())
            {
                // The keys are copied first because each coefficient is reassigned inside the
                // loop, and changing a Hashtable while enumerating its live Keys collection
                // invalidates the enumerator.
                foreach (object item in new ArrayList(Coeffs.Keys))
                {
                    Coeffs[item] = operatorMultiply.Evaluate( Coeffs[item], oPL.Constant);
                }
            }
            else if (this.IsConstant())
            {
                foreach (int item in oPL.Coeffs.Keys)
                {
                    Coeffs.Add(item, operatorMultiply.Evaluate( oPL.Coeffs[item], this.Constant));
                }
            }
            this.MultiplyConstant(oPL.Constant);
        }
        internal void MultiplyConstant(object oObj)
        {
            this.Constant = operatorMultiply.Evaluate( this.Constant, oObj);
        }
        /// <summary>
        /// Throws NonLinearExpression for a divisor with variable terms; otherwise each coefficient
        /// and the constant are divided by the divisor's constant.
        /// </summary>
        internal void DividePolinom(PolynomLinear oPL)
        {
            if (!oPL.IsConstant())
            {
                throw new NonLinearExpression();
            }
            foreach (object item in new ArrayList(Coeffs.Keys))
            {
                Coeffs[item] = operatorDivide.Evaluate( Coeffs[item], oPL.Constant);
            }
            this.DivideConstant(oPL.Constant);
        }
        internal void DivideConstant(object oObj)
        {
            this.Constant = operatorDivide.Evaluate( this.Constant, oObj);
        }
        internal void PowerConstant(object oObj)
        {
            this.Constant = operatorPower.Evaluate( this.Constant, oObj);
        }
        /// <summary>
        /// Negates every coefficient and the constant through MinusModifier.
        /// </summary>
        internal void MinusModifierPolynom()
        {
            foreach (object item in new ArrayList(Coeffs.Keys))
            {
                Coeffs[item] = operatorMinusModifier.Evaluate( Coeffs[item]);
            }
            this.Constant = operatorMinusModifier.Evaluate( this.Constant);
        }

        #endregion

        #region Internal conditions

        /// <summary>
        /// Passes the values to IsEqualToOperator as its argument array and converts its result to
        /// bool.
        /// </summary>
        internal static bool EqualConstant(params object[] oObjs)
        {
            return Convert.ToBoolean( operatorEqual.Evaluate(oObjs));
        }
        #endregion
        #region private structures
        /// <summary>
        /// Operator instances shared by all polynomials; only their Evaluate methods are used.
        /// </summary>
        private static PlusOperator operatorPlus = new PlusOperator();
        private static MinusModifier operatorMinusModifier = new MinusModifier();
        private static MultiplyOperator operatorMultiply = new MultiplyOperator();
        private static DivideOperator operatorDivide = new DivideOperator();
        private static PowerOperator operatorPower = new PowerOperator();
        private static IsEqualToOperator operatorEqual = new IsEqualToOperator();
        #endregion
    }
}
