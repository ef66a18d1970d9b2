/*
 * An Image control that shows its picture in greyscale while disabled and the colour picture again
 * once re-enabled. The static constructor hooks IsEnabled changes on this type. The handler swaps
 * Source between the original bitmap and a greyscale conversion of it. The original is used as an
 * opacity mask so that transparent pixels stay transparent.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    public class AutoGreyableImage : Image
    {
        #region Constructor

        public AutoGreyableImage()
        {
            // Instances start at 16 by 16. A Width or Height set in markup is applied after the
            // constructor and overrides this.
            Width = 16;
            Height = 16;
        }

        static AutoGreyableImage()
        {
            IsEnabledProperty.OverrideMetadata(typeof(AutoGreyableImage),
            new FrameworkPropertyMetadata(true, OnAutoGreyScaleImageIsEnabledPropertyChanged));
        }

        #endregion


        #region override Methods
        private static void OnAutoGreyScaleImageIsEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                AutoGreyableImage img = source as AutoGreyableImage;
                bool newvalue = Convert.ToBoolean(args.NewValue);
                if (img != null)
                {
                    if (!newvalue)
                    {
                        #region Disabled code
                        // The original is reloaded from the Source's URI, so this branch relies on
                        // a Source created from a URI. The greyscale wrapper keeps that bitmap as
                        // its own Source.
                        BitmapImage orgImg = new BitmapImage(new Uri(img.Source.ToString()));
                        img.Source = new FormatConvertedBitmap(orgImg, PixelFormats.Gray32Float, null, 0);
                        img.OpacityMask = new ImageBrush(orgImg);
                        #endregion
                    }
                    else
                    {
                        #region Enabled code
                        // This expects the disabled branch to have run first, so that Source is
                        // the greyscale wrapper whose inner Source is the colour bitmap. Any
                        // exception here or above is logged, not thrown.
                        img.Source = ((FormatConvertedBitmap)img.Source).Source;
                        img.OpacityMask = null;
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("AutoGreyableImage_OnAutoGreyScaleImageIsEnabledPropertyChanged", MTXTrace.enDebugType.ErrorLog, ex.ToString());                
            }
        }
        #endregion
    }
}
