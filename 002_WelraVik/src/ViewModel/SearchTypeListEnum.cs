/*
 * Lists the item kinds a search filter can choose from. Each member carries a resource key and the
 * Properties.Resources type for its localized description, and TypeDescriptor hands conversions of
 * these values to EnumDescriptionTypeConverter.
 */
using System.ComponentModel;
using WelraVik.Ui;

namespace WelraVik.ViewModel
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    enum SearchTypeListEnum
    {
        /// <summary>
        /// Members take implicit values 0 to 6 in declaration order, so Any is the default and
        /// reordering shifts every later value.
        /// </summary>
        [LocalizedDescription("SearchFilterTypeAny_Text", typeof(Properties.Resources))]
        Any,

        [LocalizedDescription("SearchFilterTypeFiles_Text", typeof(Properties.Resources))]
        Files,

        [LocalizedDescription("SearchFilterTypeFolders_Text", typeof(Properties.Resources))]
        Folders,

        [LocalizedDescription("SearchFilterTypePdf_Text", typeof(Properties.Resources))]
        Pdf,

        [LocalizedDescription("SearchFilterTypeDocument_Text", typeof(Properties.Resources))]
        Document,

        [LocalizedDescription("SearchFilterTypeSpreadsheet_Text", typeof(Properties.Resources))]
        Spreadsheet,

        [LocalizedDescription("SearchFilterTypePresentation_Text", typeof(Properties.Resources))]
        Presentation
    }
}
