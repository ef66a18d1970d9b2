/*
 * Holds the module name passed to each trace log call in these files.
 */
namespace IXRIRIA.Service.Core
{
    public static class ConstantServiceCore
    {
        public const string ModuleName = "ServiceCore";
    }
}
