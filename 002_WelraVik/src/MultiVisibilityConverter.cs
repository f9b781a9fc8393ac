/*
 * Combines several Visibility bindings into one. "All", null or any other parameter needs every
 * value Visible, while "Any" needs just one; otherwise the result is Hidden, not Collapsed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace WelraVik
{
    [ValueConversion(typeof(Visibility[]), typeof(Visibility))]
    public class MultiVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((string)parameter)
            {
                case "All":
                default:
                    // Non-Visibility values are dropped first, so an empty list gives Visible
                    // under All and Hidden under Any.
                    return values.OfType<Visibility>().All(x => x == Visibility.Visible) ? Visibility.Visible : Visibility.Hidden;
                case "Any":
                    return values.OfType<Visibility>().Any(x => x == Visibility.Visible) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
