/*
 * Turns a string into a BitmapImage for display. A two-letter code is mapped to a PNG in the
 * application's Resources/Flag folder, and any other string is used directly as an absolute URI.
 * Results are kept in a static dictionary keyed by the input string, so each distinct string is
 * loaded at most once per process.
 */
#region References

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

#endregion

namespace BrabeZa.Client.Windows.Framework
{
    public class FlagInfoToBitmapImageConverter : IValueConverter
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<FlagInfoToBitmapImageConverter>();
        private static Dictionary<string, BitmapImage> _uriImageMap = new Dictionary<string, BitmapImage>();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return null;
            }

            string uri = value as string;
            if (uri == null)
            {
                return null;
            }

            if (_uriImageMap.ContainsKey(uri))
            {
                return _uriImageMap[uri];
            }

            string bitmapSrc;
            // The code is upper-cased, so "de" and "DE" load the same DE.png file, though each
            // gets its own cache entry.
            if (uri.Length == 2)
            {
                string key = uri.ToUpperInvariant();
                bitmapSrc = "pack://application:,,,/BrabeZa.Client.Windows;component/Resources/Flag/" + key + ".png";
            }
            else
            {
                bitmapSrc = uri;
            }

            var bitmap = new BitmapImage();
            try
            {
                bitmap.BeginInit();
                // OnLoad reads the whole image during EndInit, so the source is not kept open
                // after the bitmap is created.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.UriSource = new Uri(bitmapSrc, UriKind.Absolute);
                bitmap.EndInit();
            }
            catch (Exception e)
            {
                bitmap = null;
                Log.ErrorFormat("Couldn't create the bitmap from given uri : {0}, error is : {1}", bitmapSrc, e.ToString());
            }
            // A failure is stored as null, so a bad URI is logged once, later lookups return null,
            // and it is not retried.
            _uriImageMap[uri] = bitmap;

            return bitmap;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
