using System.Reflection;

namespace IXRIRIA.ZENRELIO.BIUpdate.Util
{
    /// <summary>
    /// Late-bound calls on COM or managed objects.
    /// </summary>
    public static class InvokeHelper
    {
        public static object InvokeMethod(object target, string methodName, object[] args)
        {
            return target.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, target, args);
        }
    }
}
