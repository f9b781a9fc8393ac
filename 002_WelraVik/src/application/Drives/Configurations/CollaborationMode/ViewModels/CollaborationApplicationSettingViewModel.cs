/*
 * Represents one application's collaboration policy choice on the settings page. Each instance
 * builds its own list of options, one per CollaborationPolicy value, and keeps the chosen option.
 * Changing the choice raises PropertyChanged and the Changed event, which
 * CollaborationSettingsViewModel relays as its own Changed. The parent blocks or unblocks the
 * AlwaysCoEdit option when the preferred integration changes, and can reset the choice to Ask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelraVik.application.CollaborationMode.Models;
using Common;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels
{
    public abstract class CollaborationApplicationSettingViewModelBase : ObservableObject
    {
        public event EventHandler Changed;

        public virtual string ApplicationId { get; protected set; }
        public virtual string ApplicationName { get; protected set; }
        public virtual CollaborationApplicationSettingsItemViewModelBase SelectedCollaborationPolicy { get; set; }
        public IReadOnlyCollection<CollaborationApplicationSettingsItemViewModelBase> Items { get; set; }

        public abstract void RestoreDefaultValue();

        public abstract void BlockAlwaysCoEdit();

        public abstract void UnblockAlwaysCoEdit();

        public abstract bool isSelectedCollaborationPolicyBlocked();

        protected void OnChanged()
        {
            Changed?.Invoke(this, new EventArgs());
        }
    }

    public class CollaborationApplicationSettingViewModel : CollaborationApplicationSettingViewModelBase
    {
        private CollaborationApplicationSettingsItemViewModelBase _mSelectedCollaborationPolicy;

        public CollaborationApplicationSettingViewModel(string applicationId, string applicationName, CollaborationPolicy collaborationPolicy)
        {
            if (string.IsNullOrEmpty(applicationId))
            {
                throw new ArgumentException($"'{nameof(applicationId)}' cannot be null or empty", nameof(applicationId));
            }

            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException($"'{nameof(applicationName)}' cannot be null or empty", nameof(applicationName));
            }
            ApplicationId = applicationId;
            ApplicationName = applicationName;
            Items = GetItems();
            // Looks the passed policy up among the fresh options; a value with no matching option
            // leaves the selection null. No handler can be attached yet, so the Changed raised by
            // the setter here reaches nobody.
            SelectedCollaborationPolicy = Items.FirstOrDefault(item => item.Value == collaborationPolicy);
        }

        public override CollaborationApplicationSettingsItemViewModelBase SelectedCollaborationPolicy
        {
            get => _mSelectedCollaborationPolicy; 
            set
            {
                // Uses the options' overloaded ==, which compares policy values, so assigning
                // another option object with the same policy raises no notification.
                if (_mSelectedCollaborationPolicy == value)
                {
                    return;
                }

                _mSelectedCollaborationPolicy = value; OnPropertyChanged("SelectedCollaborationPolicy"); OnChanged();
            }
        }

        private IReadOnlyCollection<CollaborationApplicationSettingsItemViewModelBase> GetItems()
        {
            // Options follow the enum's declaration order, and each call makes new objects, so
            // blocking an option here never affects another application's list.
            return Enum.GetValues(typeof(CollaborationPolicy)).Cast<CollaborationPolicy>().Select(item => new CollaborationApplicationSettingsItemViewModel(item)).ToList();
        }

        public override void RestoreDefaultValue()
        {
            // Ask is the default; it stays selectable because BlockAlwaysCoEdit only ever blocks
            // AlwaysCoEdit.
            SelectedCollaborationPolicy = Items.FirstOrDefault(item => item.Value == CollaborationPolicy.Ask);
        }

        public override void BlockAlwaysCoEdit()
        {
            var alwaysCoEdit = Items.FirstOrDefault(item => item.Value == CollaborationPolicy.AlwaysCoEdit);
            alwaysCoEdit.IsSelectable = false;
        }

        public override void UnblockAlwaysCoEdit()
        {
            var alwaysCoEdit = Items.FirstOrDefault(item => item.Value == CollaborationPolicy.AlwaysCoEdit);
            alwaysCoEdit.IsSelectable = true;
        }

        public override bool isSelectedCollaborationPolicyBlocked()
        {
            // BlockAlwaysCoEdit is the sole place an option becomes unselectable, so this returns
            // true while AlwaysCoEdit is both selected and blocked.
            return !SelectedCollaborationPolicy.IsSelectable;
        }
    }
}
