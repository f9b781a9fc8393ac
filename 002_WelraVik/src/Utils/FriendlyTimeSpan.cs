/*
 * Turns the gap between two times into a localised "N units ago" string, choosing the largest unit
 * in which at least one whole unit has passed, or "a few seconds" below one minute.
 */
using System;

namespace WelraVik.Utils
{
    /// <summary>
    /// Returns a human-friendly representation of a timespan.
    /// </summary>
    class FriendlyTimeSpan
    {
        public static string GetFriendlyTimeSpan(DateTime currentTime, DateTime previousTime)
        {
            if (previousTime > currentTime)
            {
                // Treat times in the future as the current time
                previousTime = currentTime;
            }
            TimeSpan timespan = currentTime - previousTime;

            /* NOTE: We're not using TimeSpan.Years, etc. because it returns non-integral values, eg: 1.02351 months
             * Instead, use a somewhat incorrect but friendlier version. */

            if (previousTime.AddYears(1) <= currentTime)
            {
                // This is a difference of calendar years, so December of one year to January two
                // years later counts as 2.
                var yearsAgo = currentTime.Year - previousTime.Year;
                return string.Format(PluralHelper.GetPluralForm("FriendlyTimeSpan_Years_Ago", yearsAgo), yearsAgo);
            }
            else if (previousTime.AddMonths(1) <= currentTime)
            {
                // This branch is reached only when less than a year has passed, so at most one
                // year boundary lies between the two times. Previous month 11 and current month 2
                // of the next year give 2 + (12 − 11) = 3.
                int monthsAgo = currentTime.Year == previousTime.Year
                    ? currentTime.Month - previousTime.Month
                    : currentTime.Month + (12 - previousTime.Month);
                return string.Format(PluralHelper.GetPluralForm("FriendlyTimeSpan_Months_Ago", monthsAgo), monthsAgo);
            }
            else if (previousTime.AddDays(1) <= currentTime)
            {
                var daysAgo = timespan.Days;
                return string.Format(PluralHelper.GetPluralForm("FriendlyTimeSpan_Days_Ago", daysAgo), daysAgo);
            }
            else if (previousTime.AddHours(1) <= currentTime)
            {
                // Less than a day has passed here, so the Hours component alone (1 to 23) is the
                // whole count.
                var hoursAgo = timespan.Hours;
                return string.Format(PluralHelper.GetPluralForm("FriendlyTimeSpan_Hours_Ago", hoursAgo), hoursAgo);
            }
            else if (timespan.Minutes != 0)
            {
                return string.Format(PluralHelper.GetPluralForm("FriendlyTimeSpan_Minutes_Ago", timespan.Minutes), timespan.Minutes);
            }
            else
            {
                return Properties.Resources.FriendlyTimeSpan_A_Few_Seconds_Ago;
            }
        }
    }
}
