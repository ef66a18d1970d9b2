using System;
using System.Security.Principal;
using System.Web;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public static class MyExtension
    {
        /// <summary>
        /// Runs the action on the thread that owns src. Invoke blocks until it finishes.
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
