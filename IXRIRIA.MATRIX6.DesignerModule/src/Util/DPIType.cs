/*
 * Names three DPI kinds: EFFECTIVE 0, ANGULAR 1 and RAW 2.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    public enum DPIType
    {
        EFFECTIVE,
        ANGULAR,
        RAW
    }
}
