/*
 * Provides two extension helpers: reading a typed XML attribute with a fallback, and running an
 * action on the thread that owns a synchronizing object.
 */
using System;
using System.Security.Principal;
using System.Web;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public static class MyExtension
    {
        /// <summary>The attribute's value converted to T, or defaultValue when the attribute is missing.</summary>
        public static T GetAttribute<T>(this System.Xml.Linq.XElement element, string name, T defaultValue)
        {
            var attribute = element.Attribute(name);
            return attribute == null ? defaultValue : (T)Convert.ChangeType(attribute.Value, typeof(T));
        }

        /// <summary>
        /// When InvokeRequired is true, Invoke blocks until the owning thread runs the action,
        /// which receives the source itself.
        /// </summary>
        public static void SafeInvoke<T>(this T src, Action<T> action) where T : System.ComponentModel.ISynchronizeInvoke
        {
            if (src.InvokeRequired)
                src.Invoke(action, new object[] { src });
            else
                action(src);
        }

    }
}
