/*
 * Converts a GDI+ Bitmap into a WPF ImageSource by encoding it as PNG into memory and decoding
 * that with a BitmapImage. Failures are swallowed and return whatever image was built, or null.
 */
using System.Drawing;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    public static class ImageConverter
    {
        public static ImageSource BitmapToImageSource(Bitmap bitmap)
        {
            BitmapImage bitmapimage = null;
            try
            {
                MemoryStream ms = new MemoryStream();
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = ms;
                // OnLoad decodes the whole stream during EndInit, so the image no longer depends
                // on the stream afterwards.
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimage.EndInit();
            }
            catch { }
            return bitmapimage;
        }
    }
}
