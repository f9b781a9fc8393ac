/*
 * Defines three search filter enums whose members carry localized descriptions taken from resource
 * keys in Resources. The EnumDescriptionTypeConverter attribute lets bound UI show those texts
 * instead of member names. None of the members has an explicit value, so declaration order sets
 * each value from zero.
 */
using System.ComponentModel;
using WelraVik.Properties;


namespace WelraVik.application.Home.Enums
{
    /// <summary>
    /// Any is 0, so default(SearchTypeListEnum) equals Any, and Presentation is 6; inserting a
    /// member shifts every value after it.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum SearchTypeListEnum
    {
        [LocalizedDescription("SearchFilterTypeAny_Text", typeof(Resources))]
        Any,
        [LocalizedDescription("SearchFilterTypeFiles_Text", typeof(Resources))]
        Files,
        [LocalizedDescription("SearchFilterTypeFolders_Text", typeof(Resources))]
        Folders,
        [LocalizedDescription("SearchFilterTypePdf_Text", typeof(Resources))]
        Pdf,
        [LocalizedDescription("SearchFilterTypeDocument_Text", typeof(Resources))]
        Document,
        [LocalizedDescription("SearchFilterTypeSpreadsheet_Text", typeof(Resources))]
        Spreadsheet,
        [LocalizedDescription("SearchFilterTypePresentation_Text", typeof(Resources))]
        Presentation
    }

    /// <summary>
    /// AnyTime is 0 and Last12Months is 6; reordering members changes any stored or compared
    /// values.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum SearchUpdated
    {
        [LocalizedDescription("SearchFilterUploadedAnytime_Text", typeof(Resources))]
        AnyTime,
        [LocalizedDescription("SearchFilterUploadedLast24Hours_Text", typeof(Resources))]
        Last24Hours,
        [LocalizedDescription("SearchFilterUploadedLastWeek_Text", typeof(Resources))]
        LastWeek,
        [LocalizedDescription("SearchFilterUploadedLastMonth_Text", typeof(Resources))]
        LastMonth,
        [LocalizedDescription("SearchFilterUploadedLast3Months_Text", typeof(Resources))]
        Last3Months,
        [LocalizedDescription("SearchFilterUploadedLast6Months_Text", typeof(Resources))]
        Last6Months,
        [LocalizedDescription("SearchFilterUploadedLast12Months_Text", typeof(Resources))]
        Last12Months
    }

    /// <summary>
    /// Two values: Anyone is 0, and therefore the default, and Me is 1.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum SearchUpdatedBy
    {
        [LocalizedDescription("SearchFilterUpdatedByAnyone_Text", typeof(Resources))]
        Anyone,
        [LocalizedDescription("SearchFilterUpdatedByMe_Text", typeof(Resources))]
        Me
    }
}
