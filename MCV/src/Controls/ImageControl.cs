/*
 * Shows an image fetched by URL in a WPF Image element tied to an ImageModel. setImageUrl clears
 * the picture for an empty URL. Otherwise DownloadImageForStream waits synchronously for a
 * download into a memory stream, and MemoryStreamToImageSource decodes the result.
 */
using MCV.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using IXRIRIA.ZENRELIO.Core.Data;
using System.Threading;
using System.Windows.Media.Animation;
using MCV.Common;

namespace MCV.Controls
{
	public class ImageControl : Image, IBaseControl
	{
		#region Member Variables
		private ImageModel mModel;
		#endregion

		#region Constructor
		public ImageControl() : base()
		{

		}

		public ImageControl(BaseControlModel model) : this()
		{
			// Any other model type leaves mModel null, so Model returns null and
			// DownloadImageForStream cannot reach a connection.
			if (model != null && model is ImageModel)
			{
				mModel = model as ImageModel;

			}
		}
		#endregion

		#region Public Methods
		public BaseControlModel Model
		{
			get
			{
				return mModel;
			}
		}

		public void setImageUrl(string url)
		{
			try
			{
				if (string.IsNullOrEmpty(url))
				{
					Source = null;
				}
				else
				{
					// If the download times out this returns null, so the picture is cleared; an
					// exception instead leaves the previous Source in place.
					BitmapImage bitmapImage = DownloadImageForStream(url);
					Source = bitmapImage;
					UpdateLayout();
				}
			}
			catch (Exception) { }
		}

		public BitmapImage DownloadImageForStream(string url)
		{
			BitmapImage bitmapImage = null;
			MemoryStream stream = new MemoryStream();
			AutoResetEvent evt = new AutoResetEvent(false);
			// The connection comes from the model's Parent.Parent.Setting, and its
			// ExecuteCompleted event is what releases the wait below.
			DataSourceBase con = Model.Parent.Parent.Setting.CreateConnection();
			con.ExecuteCompleted += (s, e) => { evt.Set(); };
			con.DownloadFile(url, stream, null);

			// This blocks the calling thread for up to 5000 ms. After a timeout, nothing is
			// decoded and null is returned, leaving the stream to the unfinished download.
			if (!evt.WaitOne(5000))
			{
				return null;
			}

			// Rewind so decoding starts at the first downloaded byte.
			stream.Seek(0, SeekOrigin.Begin);

			bitmapImage = MemoryStreamToImageSource(stream);
			if (stream != null)
			{
				stream.Close();
				stream = null;
			}
			
			return bitmapImage;
		}
		public static BitmapImage MemoryStreamToImageSource(MemoryStream ms)
		{
			try
			{
				BitmapImage bi = new BitmapImage();
				bi.BeginInit();
				bi.StreamSource = ms;
				// OnLoad makes EndInit read the whole stream, which is what lets the caller close
				// it right afterward.
				bi.CacheOption = BitmapCacheOption.OnLoad;
				bi.EndInit();
				return bi;
			}
			catch (Exception)
			{
				return null;
			}
		}
		public void Release()
		{
			mModel = null;
		}
		#endregion
	}
}
