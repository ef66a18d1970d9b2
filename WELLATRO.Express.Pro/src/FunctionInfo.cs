/*
 * Holds five integer positions and counts for one function, all zero by default.
 */
namespace WELLATRO.Express.Pro
{
    internal struct FunctionInfo
    {
        public int stackIndex;
        public int parentCount;
        public int paramCount;
        public int paramPositionStart;
        public int paramPositionEnd;
    }
}
