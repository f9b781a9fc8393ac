/*
 * Converts a NotificationType into a background color for WPF bindings by looking up a fixed key
 * for that type in the application's resource dictionary.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using WelraVik.application.Notifications.Model;

namespace WelraVik;

public class NotificaitonTypeToColorConverter : IValueConverter
{
    private const string s_WarningColorResourceName = "Notifications.Warning.BackgroundColor";
    private const string s_SuccessColorResourceName = "Notifications.Success.BackgroundColor";

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if(value is NotificationType type)
        {
            // Only Warning and Success have keys. Any other enum value throws, and so does any
            // value that isn't a NotificationType, null included.
            return type switch
            {
                NotificationType.Warning => Application.Current.Resources[s_WarningColorResourceName],
                NotificationType.Success => Application.Current.Resources[s_SuccessColorResourceName],
                _ => throw new ArgumentException($"No color defined for notification type: {type} in {nameof(NotificaitonTypeToColorConverter)}.")
            };
        }

        throw new ArgumentException($"Value: {value} is not {nameof(NotificationType)} type.");
    }

    /// <summary>
    /// Converting back always throws, so bindings using this converter must be one-way.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
