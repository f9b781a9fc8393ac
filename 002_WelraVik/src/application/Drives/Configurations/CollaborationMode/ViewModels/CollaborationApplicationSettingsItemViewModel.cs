/*
 * A single selectable policy option; it starts selectable and notifies bindings whenever
 * IsSelectable is set, even when the value does not change.
 */
using WelraVik.application.CollaborationMode.Models;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels
{
    public class CollaborationApplicationSettingsItemViewModel : CollaborationApplicationSettingsItemViewModelBase
    {
        public CollaborationApplicationSettingsItemViewModel(CollaborationPolicy collaborationPolicy)
        {
            Value = collaborationPolicy;
            IsSelectable = true;
        }

        public override bool IsSelectable
        {
            get => base.IsSelectable;
            set { base.IsSelectable = value; OnPropertyChanged("IsSelectable"); }
        }

        public override bool Equals(CollaborationApplicationSettingsItemViewModelBase other)
        {
            // Equality ignores IsSelectable, so a blocked and an unblocked option with the same
            // policy compare equal.
            return Value == other.Value;
        }
    }
}
