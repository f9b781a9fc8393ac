using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;
using System.Windows.Documents;

namespace WelraVik;

/// <summary>
/// One-way WPF converter: the banner renderer. Turns a notification message into the inlines that
/// InlinesTextBlock sets on a TextBlock: text between &lt;Bold&gt; and &lt;/Bold&gt; becomes Bold,
/// the rest plain runs; a message without tags is one run.
/// </summary>
public class MessageToInlinesConverter : IValueConverter
{
    private static readonly Regex s_BoldMarkup = new Regex("<Bold>(.*?)</Bold>", RegexOptions.Singleline);

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // New inlines on every conversion: an Inline can belong to only one collection.
        var inlines = new List<Inline>();
        var message = value as string ?? string.Empty;
        var position = 0;
        foreach (Match match in s_BoldMarkup.Matches(message))
        {
            if (match.Index > position)
            {
                inlines.Add(new Run(message.Substring(position, match.Index - position)));
            }
            inlines.Add(new Bold(new Run(match.Groups[1].Value)));
            position = match.Index + match.Length;
        }
        if (position < message.Length)
        {
            inlines.Add(new Run(message.Substring(position)));
        }
        return inlines;
    }

    /// <summary>
    /// Two-way bindings through this converter fail here.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
