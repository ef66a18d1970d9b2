using System;
using System.Reflection;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Late-bound reflection helpers for COM or unknown types (030 holds an older copy as
    /// IXRIRIA.Trace.InvokeHelper); every failure is swallowed, so null or no effect can mean the
    /// member is missing or threw.
    /// </summary>
    public static class InvokeHelper
    {
        public static void SetPropertyValue(object obj, string name, object value)
        {
            try
            {
                obj.GetType().InvokeMember(name, BindingFlags.SetProperty, null, obj, new object[] { value });
            }
            catch
            {
            }
        }

        /// <summary>
        /// param is passed as index arguments, for indexed properties.
        /// </summary>
        public static object GetPropertyValue(object obj, string name, params object[] param)
        {
            try
            {
                return obj.GetType().InvokeMember(name, BindingFlags.GetProperty, null, obj, param);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null both for a void method and for a failed call.
        /// </summary>
        public static object InvokeMethod(object obj, string name, params object[] param)
        {
            try
            {
                return InvokeMethodEx(obj, name, param);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// As InvokeMethod, but the exception of the call reaches the caller (unwrapped).
        /// </summary>
        public static object InvokeMethodEx(object obj, string name, params object[] param)
        {
            try
            {
                return obj.GetType().InvokeMember(name, BindingFlags.InvokeMethod, null, obj, param);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }
}
