/*
 * Names the operand counts one and two as Unary and Binary.
 */
namespace WELLATRO.Express.Pro
{
    internal enum NumberOperandsSupported
    {
        Unary = 1,
        Binary = 2
    }
}
