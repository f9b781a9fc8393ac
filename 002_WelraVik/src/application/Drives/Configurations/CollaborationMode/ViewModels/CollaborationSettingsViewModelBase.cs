/*
 * Declares the bindable surface of the collaboration settings page; every member is virtual, and
 * CollaborationSettingsViewModel overrides each one with a computed or backed version.
 */
using System.Collections.Generic;
using System.Windows.Input;
using WelraVik.application.Callouts.ViewModels;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels
{
    public abstract class CollaborationSettingsViewModelBase : global::Common.ObservableObject
    {
        /// <summary>
        /// Without an override, this get-only property returns null; the other defaults are null
        /// collections and false flags.
        /// </summary>
        public virtual ICommand ResetToDefautCommand { get; }
        public virtual IReadOnlyCollection<CollaborationApplicationSettingViewModelBase> CollaborationApplications { get; protected set; }
        public virtual bool ShowNoApplicationsAvailable { get; protected set; }
        public virtual IReadOnlyCollection<IntegrationInConfigurationViewModelBase> AvailableIntegrations { get; protected set; }
        public virtual IntegrationInConfigurationViewModelBase SelectedIntegration { get; set; }
        public virtual CalloutViewModelBase Callout { get; set; }
        public virtual bool CanSelectIntegration { get; protected set; }
        public virtual bool CanSelectPolicy { get; protected set; }
    }
}
