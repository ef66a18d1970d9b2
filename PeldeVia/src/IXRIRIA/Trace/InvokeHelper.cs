/*
 * Wraps late-bound member access through Type.InvokeMember, so callers can set or read properties
 * and call methods by name on objects whose type is not known at compile time. Each helper
 * swallows every exception: the setter then does nothing, and the getters and the method call
 * return null.
 */
using System;
using System.Reflection;

namespace IXRIRIA.Trace
{
    public static class InvokeHelper
    {

        /// <summary>
        /// A failed set, for example an unknown name or a value of the wrong type, is ignored
        /// without any signal to the caller.
        /// </summary>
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
        /// The param array is passed as the index arguments, so this overload reads indexed
        /// properties; an unknown name or mismatched arguments yield null.
        /// </summary>
        public static object GetPropertyValue(object obj, string name, params object[] param)
        {
            object ret = null;
            try
            {
                ret = obj.GetType().InvokeMember(name,
                    BindingFlags.GetProperty, null,
                    obj,
                    param);
            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        public static object GetPropertyValue(object obj, string name)
        {
            object ret = null;
            try
            {
                ret = obj.GetType().InvokeMember(name,
                    BindingFlags.GetProperty, null,
                    obj,
                    null);
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Returns the method's return value, or null both for void methods and when the call
        /// throws, so a caller cannot tell those cases apart.
        /// </summary>
        public static object InvokeMethod(object obj, string name, params object[] param)
        {
            object ret=null;
            try
            {
                ret = obj.GetType().InvokeMember(name,
                   BindingFlags.InvokeMethod, null,
                   obj,
                   param);

            }
            catch (Exception ex)
            {
            }
            return ret;
        }

        //InvokeMember 활용서 
        //http://msdn.microsoft.com/ko-kr/library/caxace7f
    }
}
