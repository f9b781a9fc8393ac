/*
 * Design-time view model for one application's collaboration setting. It lists three sample policy
 * items and preselects the first. All of its overrides either do nothing or return false.
 */
using System.Collections.Generic;
using System.Linq;
using WelraVik.application.CollaborationMode.Models;
using WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels;

namespace WelraVik.View.CollaborationModeSettings.DesignData;

public class CollaborationApplicationSettingDesignDataViewModel : CollaborationApplicationSettingViewModelBase
{
    public CollaborationApplicationSettingDesignDataViewModel()
    {
        ApplicationName = "Microsoft Word";

        // Ask, NeverCoEdit and AlwaysCoEdit each appear once, and only AlwaysCoEdit is
        // unselectable, so the designer shows one disabled option. Cast and ToList turn the list
        // into the base item type.
        Items = new List<CollaborationApplicationSettingsItemViewModelBase>
            {
                new CollaborationApplicationSettingsItemDesignDataViewModel(CollaborationPolicy.Ask),
                new CollaborationApplicationSettingsItemDesignDataViewModel(
                    CollaborationPolicy.NeverCoEdit),
                new CollaborationApplicationSettingsItemDesignDataViewModel(CollaborationPolicy.AlwaysCoEdit,
                    false),
            }
            .Cast<CollaborationApplicationSettingsItemViewModelBase>()
            .ToList();

        // The first item, Ask, is the preselected policy.
        SelectedCollaborationPolicy = Items.First();
    }

    /// <summary>
    /// Restoring, blocking and unblocking do nothing here, so the designer view never changes
    /// state.
    /// </summary>
    public override void RestoreDefaultValue()
    {
    }

    public override void BlockAlwaysCoEdit()
    {
    }

    public override void UnblockAlwaysCoEdit()
    {
    }

    /// <summary>
    /// No policy ever reports as blocked in design data.
    /// </summary>
    public override bool isSelectedCollaborationPolicyBlocked()
    {
        return false;
    }
}
