/*
 * Turns a string into a BitmapImage, decoding base64 data:image URIs in memory and loading any
 * other absolute URI directly. Any failure returns UnsetValue, so the binding uses its fallback.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace WelraVik
{
    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public class UriStringToImageSourceConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var uri = new Uri(value.ToString());
                if (uri.Scheme == "data" && uri.OriginalString.StartsWith("data:image/", StringComparison.OrdinalIgnoreCase))
                {
                    // The payload is everything after the first comma, e.g.
                    // "data:image/png;base64,AAAA" gives "AAAA".
                    var contentBytes = System.Convert.FromBase64String(uri.OriginalString.Substring(uri.OriginalString.IndexOf(",") + 1));

                    var imageSource = new BitmapImage();
                    using (var source = new MemoryStream(contentBytes))
                    {
                        imageSource.BeginInit();
                        imageSource.StreamSource = source;
                        // OnLoad decodes during EndInit, so the MemoryStream can be disposed when
                        // the using block ends.
                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                        imageSource.EndInit();
                    }
                    return imageSource;
                }

                return new BitmapImage(new Uri(value.ToString()));
            }
            catch
            {
                // A null value fails on ToString and a relative string fails the Uri constructor,
                // and both end here.
                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
