/*
 * Defines four named integer choices, numbered 0 to 3, for the first-week-of-year setting.
 */
namespace WELLATRO.Express.Pro.Constants
{
    public enum FirstWeekOfYear
    {
        System = 0,
        Jan1 = 1,
        FirstFourDays = 2,
        FirstFullWeek = 3
    }
}
