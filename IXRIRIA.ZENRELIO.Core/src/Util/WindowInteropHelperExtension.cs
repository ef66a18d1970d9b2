/*
 * Returns the Win32 handle of a WPF window, creating the native window first if needed. It reads
 * WindowInteropHelper's private _window field by reflection and invokes Window's non-public
 * SafeCreateWindow.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    // ウィンドウハンドルを強制取得するための拡張メソッド
    public static class WindowInteropHelperExtension
    {
        /// <summary>ハンドルが未生成なら生成してから返す。</summary>
        /// <param name="helper">WindowInteropHelperのインスタンス。</param>
        /// <returns>ハンドル値。</returns>
        public static IntPtr EnsureHandle(this WindowInteropHelper helper)
        {
            if (helper == null)
                throw new ArgumentNullException(@"helper");

            // A zero handle means the native window has not been created yet; otherwise the
            // reflection path is skipped.
            if (helper.Handle == IntPtr.Zero)
            {
                // WindowInteropHelperから親のWindow参照を取得する。
                var window = (Window)typeof(WindowInteropHelper).InvokeMember("_window",
                      System.Reflection.BindingFlags.GetField |
                      System.Reflection.BindingFlags.NonPublic |
                      System.Reflection.BindingFlags.Instance,
                      null, helper, null);

                // Window.SafeCreateWindowメソッドを実行する。
                typeof(Window)
                    .InvokeMember("SafeCreateWindow",
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.InvokeMethod |
                    System.Reflection.BindingFlags.Instance,
                    null, window, null);
            }
            // Read again after creation, so the new handle is returned.
            return helper.Handle;
        }
    }
}
