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
            // string throws here instead of showing no image.
            return new System.Windows.Media.Imaging.BitmapImage(new Uri(value.ToString()));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
