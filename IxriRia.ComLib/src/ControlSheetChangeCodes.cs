/*
 * Change codes numbered 0 to 3, with None as the default value 0.
 */
namespace IxriRia.ComLib
{
    /// <summary>
    /// ControlSheetChangeCodes Enumeration
    /// </summary>
    public enum ControlSheetChangeCodes
    {
        None = 0,
        New = 1,
        Share = 2,
        Copy = 3
    }
}
