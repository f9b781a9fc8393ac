/*
 * Design-time integration entry with a fixed app name that can be selected.
 */
using WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels;

namespace WelraVik.View.CollaborationModeSettings.DesignData;

public class IntegrationInConfigurationDesignDataViewModel : IntegrationInConfigurationViewModelBase
{
    public IntegrationInConfigurationDesignDataViewModel()
    {
        AppName = "Microsoft Office Online";
        IsSelectable = true;
    }

    /// <summary>
    /// Always returns false, so no two entries ever compare equal.
    /// </summary>
    public override bool Equals(IntegrationInConfigurationViewModelBase other)
    {
        return false;
    }

    /// <summary>
    /// Returning AppName makes the entry display by name wherever it is shown as text.
    /// </summary>
    public override string ToString()
    {
        return AppName;
    }
}
