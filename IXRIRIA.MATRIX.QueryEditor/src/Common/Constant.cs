/*
 * Module-wide settings, public static fields rather than const.
 */
namespace IXRIRIA.MATRIX.QueryEditor.Common
{
    public static class Constant
    {
        public static string MODULE_NAME = "QueryEditor";
        public static int MAXIMUM_COLUMN_COUNT = 512;
    }
}
