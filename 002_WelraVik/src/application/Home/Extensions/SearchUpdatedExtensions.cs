/*
 * Maps a SearchUpdated filter value to the short string token used for it.
 */
using WelraVik.application.Home.Enums;

namespace WelraVik.application.Home.Extensions
{
    static class SearchUpdatedExtensions
    {
        public static string SearchUpdatedEnumToString(this SearchUpdated searchUpdated)
        {
            switch (searchUpdated)
            {
                case SearchUpdated.Last24Hours:
                    return "day";
                case SearchUpdated.LastWeek:
                    return "week";
                case SearchUpdated.LastMonth:
                // All four month-based ranges share the single token "months", so the string alone
                // cannot tell them apart.
                case SearchUpdated.Last3Months:
                case SearchUpdated.Last6Months:
                case SearchUpdated.Last12Months:
                    return "months";
                case SearchUpdated.AnyTime:
                // AnyTime and any value outside the listed cases both yield "any", so this method
                // never throws.
                default:
                    return "any";
            }
        }
    }
}
