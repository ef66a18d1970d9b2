namespace WELLATRO.Express.Pro
{
    /// <summary>
    /// This class defines the priority order for the operator and modifiers in WELLATRO Express Pro.
    /// </summary>
    /// <remarks>This class is used internally by the Rule listener. The '^' operator is right assoc and the
    /// unary modifiers are right assoc as would be expected.</remarks>
    internal class OperatorPriority
    {
        // Note: modifier must be higher than operators

        /// <summary>
        /// The '+' unary modifer priority level 14.
        /// </summary>
        public const int PlusModifier = 14;
        /// <summary>
        /// The '-' unary modifer priority level 14.
        /// </summary>
        public const int MinusModifier = 14;

        /// <summary>
        /// The '+' operator priority level 10.
        /// </summary>
        public const int PlusOperator = 10;

        /// <summary>
        /// The '-' operator priority level 10.
        /// </summary>
        public const int MinusOperator = 10;

        /// <summary>
        /// The '*' operator priority level 11.
        /// </summary>
        public const int MultiplyOperator = 11;

        /// <summary>
        /// The '/' operator priority level 11.
        /// </summary>
        public const int DivideOperator = 11;

        /// <summary>
        /// The '%' operator priority level 11.
        /// </summary>
        public const int ModulusOperator = 11;

        /// <summary>
        /// The '^' operator priority level 12.
        /// </summary>
        public const int PowerOperator = 12; 

        /// <summary>
        /// The '&lt' operator priority level 9.
        /// </summary>
        public const int IsLessThanOperator = 9;

        /// <summary>
        /// The '&gt' operator priority level 9.
        /// </summary>
        public const int IsGreaterThanOperator = 9;

        /// <summary>
        /// The '==' operator priority level 8.
        /// </summary>
        /// <remarks>WELLATRO Express Pro treats "is" and "==" identically.</remarks>
        public const int IsEqualToOperator = 8;

        /// <summary>
        /// The 'is' operator priority level 8.
        /// </summary>
        /// <remarks>WELLATRO Express Pro treats "is" and "==" identically.</remarks>
        public const int IsBasicEqualToOperator = 8;

        /// <summary>
        /// The '!=' operator priority level 8.
        /// </summary>
        /// <remarks>WELLATRO Express Pro treats "is not", "!=" and "^=" identically.</remarks>
        public const int IsNotEqualToOperator = 8;

        /// <summary>
        /// The 'is not' operator priority level 8.
        /// </summary>
        /// <remarks>WELLATRO Express Pro treats "is not", "!=" and "^=" identically.</remarks>
        public const int IsBasicNotEqualToOperator = 8;

        /// <summary>
        /// The '&lt=' operator priority level 9.
        /// </summary>
        public const int IsLessThanOrEqualToOperator = 9;

        /// <summary>
        /// The '&gt=' operator priority level 9.
        /// </summary>
        public const int IsGreaterThanOrEqualToOperator = 9;

        /// <summary>
        /// The 'and' operator priority level 4.
        /// </summary>
        /// <remarks>WELLATRO Express Pro treats "and", "&&", and "&" identically.</remarks>
        public const int AndOperator = 4;

        /// <summary>
        /// The '|' operator priority level 3.
        /// </summary>
        /// <remarks>WELLATRO Express Pro treats "or", "||", and "|" identically.</remarks>
        public const int OrOperator = 3;

        /// <summary>
        /// The '!' operator priority level 13.
        /// </summary>
        public const int NotOperator = 13;

        /// <summary>
        /// The 'and' operator priority level 4.
        /// </summary>
        /// <remarks>WELLATRO Express Pro treats "and", "&&", and "&" identically.</remarks>
        public const int AndBasicOperator = AndOperator;

        /// <summary>
        /// The 'or' operator priority level 3.
        /// </summary>
        /// <remarks>WELLATRO Express Pro treats "or", "||", and "|" identically.</remarks>
        public const int OrBasicOperator = OrOperator;

        /// <summary>
        /// The 'not' operator priority level 13.
        /// </summary>
        public const int NotBasicOperator = 13;

        /// <summary>
        /// The 'xor' operator priority level 3.
        /// </summary>
        /// <remarks><BR>The 'xor' operator has the same priority as the 'or' operator.</BR>
        /// </remarks>
        public const int XorOperator = 3;

        /// <summary>
        /// The '&' operator priority level 7.
        /// </summary>
        /// <remarks>WELLATRO Express Pro support bitwise operators '&' (and),
        /// '|' (or), '^'(exclusive or), and '~' (complement) as in C.</remarks>
        public const int BitwiseAndOperator = 7;

        /// <summary>
        /// The '|' operator priority level 5.
        /// </summary>
        /// <remarks>WELLATRO Express Pro support bitwise operators '&' (and),
        /// '|' (or), '^'(exclusive or), and '~' (complement) as in C.</remarks>
        public const int BitwiseInclusiveOrOperator = 5;

        /// <summary>
        /// The '^' operator priority level 6.
        /// </summary>
        /// <remarks>WELLATRO Express Pro support bitwise operators '&' (and),
        /// '|' (or), '^'(exclusive or), and '~' (complement) as in C.</remarks>
        public const int BitwiseExclusiveOrOperator = 6; 
        
        /// <summary>
        /// The '~' operator priority level 13.
        /// </summary>
        /// <remarks>WELLATRO Express Pro support bitwise operators '&' (and),
        /// '|' (or), '^'(exclusive or), and '~' (complement) as in C.</remarks>
        public const int BitwiseCompliment = 13; 
    }
}
