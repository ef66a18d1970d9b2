/*
 * Defines six numbered group categories, with Custom as the zero default.
 */
namespace WELLATRO.Express.Pro.Constants
{
    public enum GroupType
    {
        Custom = 0,
        MathAndStat = 1,
        Logical = 2,
        Text = 3,
        Lookup = 4,
        DateAndTime = 5
    }
}
