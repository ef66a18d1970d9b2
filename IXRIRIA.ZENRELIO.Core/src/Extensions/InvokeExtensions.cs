using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.ZENRELIO.Core.Extensions
{
    /// <summary>
    /// Late-bound calls written as methods of the object (obj.InvokeMethod("Name", args)).
    /// </summary>
    public static class InvokeExtensions
    {
        public static object InvokeMethod(this object obj, string name, params object[] param)
        {
            return InvokeHelper.InvokeMethod(obj, name, param);
        }
    }
}
