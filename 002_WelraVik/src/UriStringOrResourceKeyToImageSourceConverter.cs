/*
 * Extends the URI-string image converter so a string can also be an application resource key: a
 * DrawingImage under that key is returned, and otherwise the string goes to the base URI
 * conversion.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace WelraVik
{
    [ValueConversion(typeof(string), typeof(ImageSource))]
    public class UriStringOrResourceKeyToImageSourceConverter : UriStringToImageSourceConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string valueAsString)
            {
                if (Application.Current.TryFindResource(valueAsString) is DrawingImage drawingImage) { return drawingImage; }
            }

            return base.Convert(value, targetType, parameter, culture);
        }

        /// <summary>
        /// The new keyword hides the base ConvertBack instead of overriding it.
        /// </summary>
        public new object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
