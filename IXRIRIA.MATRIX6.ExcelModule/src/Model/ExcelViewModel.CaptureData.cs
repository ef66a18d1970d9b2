/*
 * Captures a cell range of the active Excel sheet as a bitmap through the clipboard and saves it
 * as an image file, reporting the outcome in a ResultArgs error code. The range is taken from the
 * given address or derived from the sheet's first page breaks or used range, and screen updating
 * is turned on for the capture and then restored.
 */
namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;

    using IXRIRIA.MATRIX6.DesignerModule.Interface;
    using IXRIRIA.MATRIX6.DesignerModule.Model;
    using IXRIRIA.ZENRELIO.Core.Util;

    /// <summary>
    /// Excelの基本操作メソッド群のクラスです．
    /// </summary>
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        public ResultArgs CaptureData(string rangeAddr, string filePath, string serverFolder)
        {
            var result = new ResultArgs();
            // Starts as failure code 275, so the result stays a failure unless an image is saved;
            // serverFolder is not read here.
            result.ErrorCode = 275;
            var screenUpdating = this.ExcelApp.ScreenUpdating;
            try
            {
                this.ExcelApp.ScreenUpdating = true;
                Microsoft.Office.Interop.Excel.Range range;

                if (string.IsNullOrEmpty(rangeAddr))
                {
                    // With no address, the range runs from A1 to the cell just before the first
                    // page breaks, e.g. a horizontal break at row 41 gives row 40; without breaks,
                    // the used range's row and column counts are used.
                    int row = this.ExcelApp.ActiveSheet.HPageBreaks.Count > 0
                        ? this.ExcelApp.ActiveSheet.HPageBreaks[1].Location.Row - 1
                        : this.ExcelApp.ActiveSheet.UsedRange.Rows.Count;
                    int col = this.ExcelApp.ActiveSheet.VPageBreaks.Count > 0
                        ? this.ExcelApp.ActiveSheet.VPageBreaks[1].Location.Column - 1
                        : this.ExcelApp.ActiveSheet.UsedRange.Columns.Count;
                    range = (Microsoft.Office.Interop.Excel.Range)this.ExcelApp.Range["A1", this.ExcelApp.Cells[row, col].Address];
                }
                else
                {
                    range = this.ExcelApp.Application.Range[rangeAddr, Type.Missing];
                }

                var dir = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                // An existing file is deleted first, so a failed capture leaves no old image at
                // that path.
                if (File.Exists(filePath))
                    File.Delete(filePath);

                Image img = null;
                // The lock keeps the copy and the clipboard read together, so other code using the
                // same lock cannot replace the clipboard contents between them.
                lock (this._captureLock)
                {
                    range.CopyPicture(Microsoft.Office.Interop.Excel.XlPictureAppearance.xlScreen, Microsoft.Office.Interop.Excel.XlCopyPictureFormat.xlBitmap);
                    if (Clipboard.ContainsImage())
                    {
                        img = Clipboard.GetImage();
                    }
                }

                // If the clipboard held no image, nothing is saved and code 275 is returned
                // without a message.
                if (img != null)
                {
                    switch (Path.GetExtension(filePath).ToLower())
                    {
                        case ".bmp":
                            img.Save(filePath, ImageFormat.Bmp);
                            break;
                        case ".gif":
                            img.Save(filePath, ImageFormat.Gif);
                            break;
                        case ".png":
                            img.Save(filePath, ImageFormat.Png);
                            break;
                        case ".jpg":
                        case ".jpeg":
                            img.Save(filePath, ImageFormat.Jpeg);
                            break;
                        // Any other extension throws, and the catch block turns that into code
                        // 275.
                        default:
                            throw new Exception("File is not image format.");
                    }

                    result.ErrorCode = 0;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());

                result.ErrorCode = 275;
                result.ErrorMessage = ex.Message;
                return result;
            }
            finally
            {
                this.ExcelApp.ScreenUpdating = screenUpdating;
            }

            return result;
        }
    }
}
