/*
 * Converts a GDI+ Bitmap into a WPF image in one of two ways: ToBitmapSource goes through a native
 * GDI bitmap handle, while ToBitmapImage re-encodes the bitmap as PNG in memory and decodes it
 * back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace BrabeZa.Client.Windows.Framework
{
    public static class BitmapExtensions
    {
        public static BitmapSource ToBitmapSource(this Bitmap source)
        {
            BitmapSource bitmapSource;

            // GetHbitmap allocates a native GDI handle, which the finally block frees whether or
            // not the conversion succeeds; source must not be null because nothing checks it
            // first.
            var hBitmap = source.GetHbitmap();

            try
            {
                bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            catch (Win32Exception)
            {
                // A Win32Exception yields null instead of propagating.
                bitmapSource = null;
            }
            finally
            {
                NativeMethods.DeleteObject(hBitmap);
            }

            return bitmapSource;
        }

        public static BitmapImage ToBitmapImage(this Bitmap source)
        {
            if (source == null)
            {
                return null;
            }

            using (var ms = new System.IO.MemoryStream())
            {
                source.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

                ms.Position = 0;

                var bmpImg = new BitmapImage();
                bmpImg.BeginInit();
                bmpImg.StreamSource = ms;
                // OnLoad decodes the whole stream during EndInit, so the image stays usable after
                // the using block disposes the stream.
                bmpImg.CacheOption = BitmapCacheOption.OnLoad;
                bmpImg.EndInit();

                return bmpImg;
            }
        }
    }
}
