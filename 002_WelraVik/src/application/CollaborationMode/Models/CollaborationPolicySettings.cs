/*
 * Defines the co-edit policy choices, each labelled by a localized resource description, and
 * whether the user may overwrite that policy.
 */
using System.ComponentModel;

namespace WelraVik.application.CollaborationMode.Models;

[TypeConverter(typeof(EnumDescriptionTypeConverter))]
public enum CollaborationPolicy
{
    [LocalizedDescription(nameof(Properties.Resources.SettingsPreferencesCoEditNever_Option), typeof(Properties.Resources))]
    NeverCoEdit,
    [LocalizedDescription(nameof(Properties.Resources.SettingsPreferencesCoEditAsk_Option), typeof(Properties.Resources))]
    Ask,
    [LocalizedDescription(nameof(Properties.Resources.SettingsPreferencesCoEditAlways_Option), typeof(Properties.Resources))]
    AlwaysCoEdit
}

public enum UserCanOverwriteCollaborationPolicy
{
    /// <summary>
    /// NotSet is zero, so an unset value stays distinct from both Yes and No.
    /// </summary>
    NotSet,
    Yes,
    No
}
