/*
 * Defines the constants an expression can reference: an abstract Constant base, plus internal
 * subclasses for null, NaN, positive infinity, PI, E and the two midpoint rounding modes. Each
 * subclass supplies a fixed Name and Value, gives the same text for Syntax as for Name, reads its
 * Description from the ConstantDescriptions resource class, and reports the MathAndStat group. The
 * base class derives Type from whatever Value returns. Nothing is stored in a field, so every
 * property is computed again on each read.
 */
#region

using System;
using WELLATRO.Express.Pro.Exceptions;
using WELLATRO.Express.Pro.res;

#endregion

namespace WELLATRO.Express.Pro
{
    #region "Core Identifiers"

    /// <summary>
    /// Base class for all constants.
    /// </summary>
    [Serializable]
    public abstract class Constant : ITypedIdentifier, IIdentifier
    {
        #region Constructors

        /// <summary>
        /// Protected because Constant is abstract; the constructor sets up no state, since every
        /// member is a computed property.
        /// </summary>
        protected Constant()
        {
        }

        #endregion

        /// <summary>
        /// Returns the value of the constant as an <b>object</b>.
        /// </summary>
        public abstract object Value { get; }

        /// <summary>
        /// Returns the name of the constant.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Returns the syantax of the constant.
        /// </summary>
        public virtual string Syntax
        { 
            get 
            {
                // Fallback for subclasses that do not override Syntax; every subclass in this file
                // overrides it.
                return "UNDEFINED";
            }
        }

        /// <summary>
        /// Returns the description of the constant.
        /// </summary>
        public virtual string Description
        {
            get 
            {
                return "UNDEFINED";
            }
        }

        /// <summary>
        /// The group that the constant belongs to.
        /// </summary>
        public virtual Constants.GroupType Group
        {
            get
            {
                // Default group for constants defined outside this file; every subclass here
                // overrides it with MathAndStat.
                return Constants.GroupType.Custom;
            }
        }

        /// <summary>
        /// The data type of the constant.
        /// </summary>
        public Type Type
        {
            // Computed from Value on each read, so it throws if a subclass's Value returns null.
            // Here NullConstant gives typeof(DBNull), the rounding constants give
            // typeof(MidpointRounding), and the rest give typeof(double).
            get { return Value.GetType(); }
        }
    }

    #endregion
}

namespace WELLATRO.Express.Pro.Constants
{
    #region Null Constants

    /// <summary>
    /// Represents the Null Constants
    /// </summary>
    [Serializable]
    internal class NullConstant : Constant
    {
        public override string Name
        {
            // ConstantsCollection.OnInsert passes this name to the ConstantAdd event when the
            // constant is added.
            get { return "null"; }
        }

        public override object Value
        {
            // DBNull.Value is used instead of C# null so that Type stays usable and yields
            // typeof(DBNull). That is the type the function Validate methods accept as a null
            // argument.
            get { return DBNull.Value; }
        }

        public override string Syntax
        {
            get 
            {
                return "null";
            }
        }

        public override string Description
        {
            get
            {
                // Description text comes from the ConstantDescriptions resource class, not from a
                // string literal.
                return ConstantDescriptions.NullConstant;
            }
        }

        public override GroupType Group
        {
            get
            {
                // The null constant goes in the MathAndStat group, the same as the numeric
                // constants.
                return GroupType.MathAndStat;
            }
        }
    }

    #endregion

    #region Math Constants

    /// <summary>
    /// Represents the NaN Constant (Not a Number)
    /// </summary>
    [Serializable]
    internal class NaNConstant : Constant
    {
        public override string Name
        {
            get { return "NaN"; }
        }

        public override object Value
        {
            // Type is Double. Any arithmetic involving NaN yields NaN, for example NaN + 1 is NaN.
            get { return double.NaN; }
        }

        public override string Syntax
        {
            get
            {
                return "NaN";
            }
        }

        public override string Description
        {
            get
            {
                return ConstantDescriptions.NaNConstant;
            }
        }

        public override GroupType Group
        {
            get
            {
                return GroupType.MathAndStat;
            }
        }
    }

    /// <summary>
    /// Represents the Infinity Constant
    /// </summary>
    [Serializable]
    internal class InfConstant : Constant
    {
        public override string Name
        {
            get { return "Inf"; }
        }

        public override object Value
        {
            // Only positive infinity is provided; Type is Double.
            get { return double.PositiveInfinity; }
        }

        public override string Syntax
        {
            get
            {
                return "Inf";
            }
        }

        public override string Description
        {
            get
            {
                return ConstantDescriptions.InfConstant;
            }
        }

        public override GroupType Group
        {
            get
            {
                return GroupType.MathAndStat;
            }
        }
    }

    /// <summary>
    /// Represents the Value of PI
    /// </summary>
    [Serializable]
    internal class PiConstant : Constant
    {
        public override string Name
        {
            get { return "PI"; }
        }

        public override object Value
        {
            // Double approximation of pi, about 3.14159.
            get { return Math.PI; }
        }

        public override string Syntax
        {
            get
            {
                return "PI";
            }
        }

        public override string Description
        {
            get
            {
                return ConstantDescriptions.PiConstant;
            }
        }

        public override GroupType Group
        {
            get
            {
                return GroupType.MathAndStat;
            }
        }
    }

    /// <summary>
    /// Represents the Value of e (the base of the natural logarithm)
    /// </summary>
    [Serializable]
    internal class EConstant : Constant
    {
        public override string Name
        {
            get { return "E"; }
        }

        public override object Value
        {
            get {
                // Double approximation of Euler's number, about 2.71828.
                return Math.E;
            }
        }

        public override string Syntax
        {
            get
            {
                return "E";
            }
        }

        public override string Description
        {
            get
            {
                return ConstantDescriptions.EConstant;
            }
        }

        public override GroupType Group
        {
            get
            {
                return GroupType.MathAndStat;
            }
        }
    }

    /// <summary>
    /// Represents the Value of Bankers rounding.
    /// </summary>
    [Serializable]
    internal class BankersRoundingConstant : Constant
    {
        public override string Name
        {
            get { return "BankersRounding"; }
        }

        public override object Value
        {
            // The value is a MidpointRounding enum member, not a number, so Type reports
            // MidpointRounding. ToEven rounds a midpoint to the nearest even digit: 2.5 becomes 2
            // and 3.5 becomes 4.
            get { return MidpointRounding.ToEven; }
        }

        public override string Syntax
        {
            get
            {
                return "BankersRounding";
            }
        }

        public override string Description
        {
            get
            {
                return ConstantDescriptions.BankersRoundingConstant;
            }
        }

        public override GroupType Group
        {
            get
            {
                return GroupType.MathAndStat;
            }
        }
    }

    /// <summary>
    /// Represents the value of Math rounding.
    /// </summary>
    [Serializable]
    internal class MathRoundingConstant : Constant
    {
        public override string Name
        {
            get { return "MathRounding"; }
        }

        public override object Value
        {
            // AwayFromZero rounds a midpoint away from zero: 2.5 becomes 3 and -2.5 becomes -3.
            get { return MidpointRounding.AwayFromZero; }
        }

        public override string Syntax
        {
            get
            {
                return "MathRounding";
            }
        }

        public override string Description
        {
            get
            {
                return ConstantDescriptions.MathRoundingConstant;
            }
        }

        public override GroupType Group
        {
            get
            {
                return GroupType.MathAndStat;
            }
        }
    }

    #endregion
}
