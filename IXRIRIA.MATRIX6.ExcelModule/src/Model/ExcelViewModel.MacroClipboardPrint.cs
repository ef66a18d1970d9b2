using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// Runs a VBA macro of the loaded books (Application.Run) with up to 30 arguments; a macro
        /// that fails or does not exist is logged and gives null.
        /// </summary>
        public object MacroCall(string macroName, object param1 = null, object param2 = null, object param3 = null, object param4 = null, object param5 = null, object param6 = null, object param7 = null, object param8 = null, object param9 = null, object param10 = null, object param11 = null, object param12 = null, object param13 = null, object param14 = null, object param15 = null, object param16 = null, object param17 = null, object param18 = null, object param19 = null, object param20 = null, object param21 = null, object param22 = null, object param23 = null, object param24 = null, object param25 = null, object param26 = null, object param27 = null, object param28 = null, object param29 = null, object param30 = null)
        {
            try
            {
                return _xlapp.Run(macroName, param1, param2, param3, param4, param5, param6, param7, param8, param9, param10,
                    param11, param12, param13, param14, param15, param16, param17, param18, param19, param20,
                    param21, param22, param23, param24, param25, param26, param27, param28, param29, param30);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, string.Format("MacroCall {0} : {1}", macroName, ex));
                return null;
            }
        }

        /// <summary>
        /// Puts the application back into the enabled state it had before a run (AppSetting).
        /// </summary>
        private void EnableAppState(bool enable)
        {
            AppSetting(enable);
        }

        /// <summary>
        /// Puts an image (PNG or BMP bytes, the captured condition pane) on the clipboard.
        /// </summary>
        public void CopyToClipboard(byte[] image)
        {
            using (var stream = new MemoryStream(image))
            {
                var bitmap = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                System.Windows.Clipboard.SetImage(bitmap);
            }
        }
    
        /// <summary>
        /// Prints the active sheet (the condition viewer's print command, AddinModule.PrintOut).
        /// </summary>
        public void PrintOut()
        {
            ((Microsoft.Office.Interop.Excel.Worksheet)ExcelApp.ActiveSheet).PrintOut();
        }
    }
}
