/*
 * Holds the upload-age choices for a search filter: no limit, or a window from the last 24 hours
 * up to the last 12 months. Each choice names a resource key in Properties.Resources for its
 * display text.
 */
using System.ComponentModel;

namespace WelraVik.ViewModel
{
    /// <summary>
    /// The component model sends conversions of these values, such as to display text, through this
    /// converter instead of using member names.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    internal enum SearchUpdated
    {
        [LocalizedDescription("SearchFilterUploadedAnytime_Text", typeof(Properties.Resources))]
        AnyTime,
        [LocalizedDescription("SearchFilterUploadedLast24Hours_Text", typeof(Properties.Resources))]
        Last24Hours,
        [LocalizedDescription("SearchFilterUploadedLastWeek_Text", typeof(Properties.Resources))]
        LastWeek,
        [LocalizedDescription("SearchFilterUploadedLastMonth_Text", typeof(Properties.Resources))]
        LastMonth,
        [LocalizedDescription("SearchFilterUploadedLast3Months_Text", typeof(Properties.Resources))]
        Last3Months,
        [LocalizedDescription("SearchFilterUploadedLast6Months_Text", typeof(Properties.Resources))]
        Last6Months,
        [LocalizedDescription("SearchFilterUploadedLast12Months_Text", typeof(Properties.Resources))]
        Last12Months
    }
}
