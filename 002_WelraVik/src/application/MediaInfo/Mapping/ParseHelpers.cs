/*
 * Lenient parsers that turn MediaInfo display strings into numbers and lists. Each numeric parser
 * first cuts the leading number from the string, drops its internal whitespace and resolves which
 * of '.' and ',' is the decimal mark, then parses with the invariant culture. Missing or
 * unparsable input yields null rather than throwing. The bitrate and duration helpers build on
 * these to convert units.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace WelraVik.application.MediaInfo.Mapping
{
    internal static class ParseHelpers
    {
        /// <summary>
        /// Captures an optional sign, one digit, then any run of digits, spaces, dots and commas;
        /// whatever follows, such as a unit, is ignored.
        /// </summary>
        private static readonly Regex LeadingNumeric = new Regex(@"^\s*([+-]?\d[\d\s.,]*)", RegexOptions.Compiled);

        public static int? TryParseInt(string value)
        {
            string token = ExtractLeadingNumeric(value);
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            if (int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsed))
            {
                return parsed;
            }
            // A single dot followed by exactly three digits is treated as a thousands
            // separator: strip the dots and try once more.
            int lastDot = token.IndexOf('.');
            // After normalization at most one dot can remain, so "1.920" becomes 1920, while
            // "1.92" ends as null.
            if (lastDot >= 0 && (token.Length - lastDot - 1) == 3)
            {
                if (int.TryParse(token.Replace(".", string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
                {
                    return parsed;
                }
            }
            return null;
        }

        public static double? TryParseDouble(string value)
        {
            string token = ExtractLeadingNumeric(value);
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            if (!double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
            {
                return null;
            }
            return parsed;
        }

        // MediaInfo strings for Video/Frame_Rate/Other and General/OverallBitRate carry
        // unit suffixes like "29.97 (30000/1001) FPS" and "20 240 Kbps". Digit-grouping
        // separators vary by OS locale, so strip whitespace and normalize . / , before parsing.
        private static string ExtractLeadingNumeric(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            Match match = LeadingNumeric.Match(value);
            if (!match.Success)
            {
                return string.Empty;
            }
            return NormalizeDecimalSeparators(Regex.Replace(match.Groups[1].Value, @"\s", string.Empty));
        }

        /// <summary>
        /// When both marks appear, the one that occurs last is the decimal mark: "1,234.5" and
        /// "1.234,5" both become "1234.5". Two or more of a single mark are treated as thousands
        /// separators, so "1.234.567" becomes "1234567".
        /// </summary>
        private static string NormalizeDecimalSeparators(string token)
        {
            int dots = token.Count(c => c == '.');
            int commas = token.Count(c => c == ',');
            if (dots == 0 && commas == 0)
            {
                return token;
            }
            if (dots > 0 && commas > 0)
            {
                bool dotDecimal = token.LastIndexOf('.') > token.LastIndexOf(',');
                char thousand = dotDecimal ? ',' : '.';
                string stripped = token.Replace(thousand.ToString(), string.Empty);
                return dotDecimal ? stripped : stripped.Replace(',', '.');
            }
            if (dots >= 2)
            {
                return token.Replace(".", string.Empty);
            }
            if (commas >= 2)
            {
                return token.Replace(",", string.Empty);
            }
            // A lone comma is read as a decimal mark, so "1,234" gives 1.234 from TryParseDouble,
            // though TryParseInt still recovers 1234 through its three-digit dot rule; a lone dot
            // is left as is.
            return commas == 1 ? token.Replace(',', '.') : token;
        }

        public static int? TryParseBitRateKbps(string bitsPerSecond)
        {
            var bits = TryParseInt(bitsPerSecond);
            if (!bits.HasValue)
            {
                return null;
            }
            // Integer division truncates toward zero, so 999 bits per second gives 0 kbps.
            return bits.Value / 1000;
        }

        public static double? TryParseDurationSeconds(string milliseconds)
        {
            var ms = TryParseDouble(milliseconds);
            if (!ms.HasValue)
            {
                return null;
            }
            return ms.Value / 1000.0;
        }

        public static List<string> SplitList(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new List<string>();
            }
            // Splits on both '/' and '|', trims each piece and drops empty ones, so "a / b||c"
            // yields three items.
            return value.Split(new[] { '/', '|' })
                .Select(s => s.Trim())
                .Where(s => s.Length > 0)
                .ToList();
        }
    }
}
