/*
 * Design-time item for one collaboration policy option. The constructors chain, so any omitted
 * argument defaults to AlwaysCoEdit and selectable.
 */
using WelraVik.application.CollaborationMode.Models;
using WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels;

namespace WelraVik.View.CollaborationModeSettings.DesignData;

public class
    CollaborationApplicationSettingsItemDesignDataViewModel : CollaborationApplicationSettingsItemViewModelBase
{
    public CollaborationApplicationSettingsItemDesignDataViewModel() : this(
        CollaborationPolicy.AlwaysCoEdit)
    {
    }

    public CollaborationApplicationSettingsItemDesignDataViewModel(CollaborationPolicy value) : this(value, true)
    {
    }

    public CollaborationApplicationSettingsItemDesignDataViewModel(CollaborationPolicy value, bool isSelectable)
    {
        Value = value;
        IsSelectable = isSelectable;
    }


    /// <summary>
    /// Always returns false, so no two design items compare equal, not even an item compared with
    /// itself.
    /// </summary>
    public override bool Equals(CollaborationApplicationSettingsItemViewModelBase other)
    {
        return false;
    }
}
