/*
 * Lists the item kinds without explicit values, so each member's number follows its order and
 * inserting a member shifts the value of every later one.
 */
using System;

namespace WELLATRO.Express.Pro
{
    internal enum ItemType
    {
        OpeningParen,
        ClosingParen,
        OpeningSquareBracket,
        ClosingSquareBracket,
        Comma,
        Literal,
        Constant,
        Variable,
        Function,
        Operator,
        OpeningDateTime,
        OpeningString,
        OpeningVariableBracket,
        DateTime,
        String,
        Identifier,
        Number,
        NumberLiteral,
        ExpNumberLiteral,
        SignExpNumberLiteral,
        Dot,
        ExpNumber,
		EOF,
		Undef,
        Expression
    }
}
