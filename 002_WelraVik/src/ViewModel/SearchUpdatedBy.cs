/*
 * Two search filter choices, anyone or the current user, each labelled by a resource key.
 */
using System.ComponentModel;

namespace WelraVik.ViewModel
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    internal enum SearchUpdatedBy
    {
        [LocalizedDescription("SearchFilterUpdatedByAnyone_Text", typeof(Properties.Resources))]
        Anyone,
        [LocalizedDescription("SearchFilterUpdatedByMe_Text", typeof(Properties.Resources))]
        Me
    }
}
