/*
 * Maps a numeric user ID to a fixed pair of hex color strings, so the same ID always gets the same
 * foreground and background. ProfileColorsList holds eight pairs. Both converters pick a pair by
 * the ID's remainder modulo the list length and return one side of it as a string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace WelraVik.Converters
{
    public static class ProfileColors
    {
        /// <summary>
        /// List order is what ties an ID to a color, so reordering the list or changing its length
        /// reassigns colors for existing IDs.
        /// </summary>
        public static List<ProfileColorPair> ProfileColorsList = new List<ProfileColorPair>() {
            new ProfileColorPair("#d86565", "#ffc0b3"),
            new ProfileColorPair("#d69e26", "#fbeac5"),
            new ProfileColorPair("#bbaa23", "#f7f2c7"),
            new ProfileColorPair("#739b5d", "#dbecd3"),
            new ProfileColorPair("#69aec1", "#d3e6ed"),
            new ProfileColorPair("#607ab8", "#cfd6e9"),
            new ProfileColorPair("#a27ba0", "#e3d7e2"),
            new ProfileColorPair("#747474", "#d5d5d5")
        };


        public class ProfileColorPair
        {
            public string Foreground { get; }
            public string Background { get; }

            public ProfileColorPair(string foreground, string background)
            {
                Foreground = foreground;
                Background = background;
            }
        }
    }

    [ValueConversion(typeof(long), typeof(string))]
    public class UserIDToForegroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value is long userId)
            {
                // Example: ID 13 gives 13 % 8 = 5, the sixth pair; ID -13 gives -5, which Math.Abs
                // turns into 5. Values that are not a boxed long, including int, return null.
                return ProfileColors.ProfileColorsList[(int)Math.Abs(userId % ProfileColors.ProfileColorsList.Count)].Foreground;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // One-way converter; binding back is unsupported.
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(long), typeof(string))]
    public class UserIDToBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value is long userId)
            {
                // Uses the same index rule as the foreground converter, so both colors come from
                // one pair.
                return ProfileColors.ProfileColorsList[(int)Math.Abs(userId % ProfileColors.ProfileColorsList.Count)].Background;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
