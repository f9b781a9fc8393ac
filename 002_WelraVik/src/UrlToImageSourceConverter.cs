using System;
using System.Globalization;
using System.Windows.Data;

namespace WelraVik
{
    public class UrlToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value's string form must be an absolute URI; a null value or a relative
            // string shows no image.
            Uri uri;
            if (value == null || !Uri.TryCreate(value.ToString(), UriKind.Absolute, out uri))
                return null;
            return new System.Windows.Media.Imaging.BitmapImage(uri);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
