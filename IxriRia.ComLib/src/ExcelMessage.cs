/*
 * Codes numbered 99 to 103 in declaration order; 0 matches no member.
 */
namespace IxriRia.ComLib
{
    public enum ExcelMessage
    {
        XL_NEW = 99,        
        XL_OPEN = 100,
        XL_CLOSE = 101,
        XL_SAVE = 102,        
        XL_SAVEAS = 103        
    }
}
