/*
 * Converts images between GDI+ bitmaps, memory streams and WPF BitmapImage objects. Each
 * conversion goes through an encoded in-memory stream, PNG toward WPF and BMP toward GDI+. Every
 * method catches its exceptions instead of throwing: two of them log the error and the third drops
 * it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Shell;
using System.Windows.Media;
using System.Drawing.Imaging;

using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    public static class ImageConverter
    {
        /// <summary>
        /// MemoryStream을 asyn BitmapImage로 변환
        /// </summary>
        /// <param name="ms"></param>
        /// <returns></returns>
        public static BitmapImage MemoryStreamToImageSource(MemoryStream ms)
        {
            BitmapImage img = null;

            try
            {
                img = new BitmapImage();
                img.BeginInit();
                img.StreamSource = ms;
                // OnLoad decodes all pixels during EndInit, so the image no longer needs the
                // stream afterwards.
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.EndInit();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                // The failure is logged and the caller gets null.
                return null;
            }

            return img;
        }

        /// <summary>
        /// Drawing.Bitmap을 BitmapImage로 변환
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static System.Windows.Media.ImageSource BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            MemoryStream ms = null;
            BitmapImage img = null;

            try
            {
                ms = new MemoryStream();
                // PNG keeps the bitmap's alpha channel through the round trip.
                bitmap.Save(ms, ImageFormat.Png);
                // Saving leaves the position at the end of the stream; rewinding lets the decoder
                // read from the first byte.
                ms.Position = 0;
                img = new BitmapImage();
                img.BeginInit();
                img.StreamSource = ms;
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.EndInit();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                // The stream can be closed here because OnLoad already copied the pixels during
                // EndInit.
                if (ms != null) ms.Close();
            }

            return img;
        }

        /// <summary>
        /// winform의 BitmapImage를 Drawing.Bitmap으로 변환
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static Bitmap BitmapImageToBitmap(BitmapImage image)
        {
            Bitmap bitmap = null;
            BitmapEncoder encoder = null;
            try
            {
                // GDI+ requires its source stream to stay open for the Bitmap's lifetime, so the
                // returned Bitmap is a copy that does not depend on the stream.
                using (MemoryStream outStream = new MemoryStream())
                {
                    encoder = new BmpBitmapEncoder();
                    // BitmapFrame.Create wraps the WPF image as the single frame that the BMP
                    // encoder writes.
                    encoder.Frames.Add(BitmapFrame.Create(image));
                    encoder.Save(outStream);
                    using (System.Drawing.Bitmap streamBitmap = new System.Drawing.Bitmap(outStream))
                    {
                        bitmap = new System.Drawing.Bitmap(streamBitmap);
                    }
                }
            }
            catch (Exception ex)
            { }

            // Returns null when encoding or decoding threw, because the catch block swallows the
            // error without logging it.
            return bitmap;
        }
    }
}
