/*
 * Reads and writes values under the current user's Software\IXRIRIA\belveLia registry key. The
 * writer opens the key for writing, gets the window rectangle for the given handle, and stores a
 * fixed test name/value pair. The reader opens the key read-only and converts its "Rect" value to
 * a Win32Rect. Both methods log their start and the key, and catch and log any exception, so a
 * registry failure never reaches the caller.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    using global::IXRIRIA.ZENRELIO.Core.Util;
    using global::System;
    using global::Microsoft.Win32;

    /// <summary>
    /// レジストリ情報。
    /// </summary>
    public class RegistryInfo
    {
        /// <summary>
        /// Excelの位置情報を取得し、i-MATRIXのレジストリにテスト値を書き込む。
        /// </summary>
        /// <param name="hwndExcel">ExcelWindowのハンドル</param>
        public static void WriteRegistryExcelRect(int hwndExcel)
        {
            try
            {
                // メソッド開始ログ
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.trace, "WriteRegistryExcelRect start");
                RegistryKey key;
                // The second argument true opens the key writable; when the key does not exist
                // OpenSubKey returns null and the method does nothing beyond the start log.
                key = Registry.CurrentUser.OpenSubKey("Software\\IXRIRIA\\belveLia", true);
                if (key != null)
                {
                    WinAPI.Win32Rect resultget;
                    resultget = new WinAPI.Win32Rect();
                    // The int handle is converted to IntPtr for the native call, which fills
                    // resultget by reference.
                    WinAPI.GetWindowRect((IntPtr)hwndExcel, ref resultget);
                    key.SetValue("TestName", "TestValue");
                    // レジストリログ
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.trace, string.Format("key {0}", key.ToString()));
                }
            }
            catch (System.Exception ex)
            {
                // レジストリエラーログ
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.error, ex.ToString());
            }
        }

        /// <summary>
        /// i-MATRIXのレジストリのExcelの位置情報を返す。
        /// </summary>
        public static WinAPI.Win32Rect ReadRegistryExcelRect()
        {
            WinAPI.Win32Rect result;
            // A missing key or any exception below still returns this freshly constructed
            // rectangle.
            result = new WinAPI.Win32Rect();
            try
            {
                // メソッド開始ログ
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.trace, "ReadRegistryExcelRect start");
                RegistryKey key;
                key = Registry.CurrentUser.OpenSubKey("Software\\IXRIRIA\\belveLia");
                if (key != null)
                {
                    // If the stored object is not a Win32Rect the cast throws, the catch logs it
                    // and result keeps its initial value.
                    result = (WinAPI.Win32Rect)key.GetValue("Rect", null);
                    // レジストリログ
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.trace, string.Format("key {0}", key.ToString()));
                }
            }
            catch (System.Exception ex)
            {
                // レジストリエラーログ
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.error, ex.ToString());
            }
            return result;
        }
    }
}
