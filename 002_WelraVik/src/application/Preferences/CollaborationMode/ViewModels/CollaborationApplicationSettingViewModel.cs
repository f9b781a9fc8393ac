/*
 * Holds one application's collaboration choice for the preferences page: a fixed id and display
 * name, plus a policy the user can change. Changing the policy raises PropertyChanged for bindings
 * and also a separate Changed event, which the parent settings view model listens to so it can
 * report unsaved edits.
 */
using Common;
using WelraVik.application.CollaborationMode.Models;
using System;

namespace WelraVik.application.Preferences.CollaborationMode.ViewModels
{
    public class CollaborationApplicationSettingViewModel : ObservableObject
    {
        #region Constructor
        /// <summary>
        /// Both strings must be non-empty, or an ArgumentException is thrown. The policy goes
        /// through the setter, but no handler can be subscribed yet, so no listener sees it.
        /// </summary>
        public CollaborationApplicationSettingViewModel(string applicationId, string applicationName, CollaborationPolicy collaborationPolicy)
        {
            if(string.IsNullOrEmpty(applicationId))
            {
                throw new ArgumentException($"'{nameof(applicationId)}' cannot be null or empty", nameof(applicationId));
            }

            if(string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException($"'{nameof(applicationName)}' cannot be null or empty", nameof(applicationName));
            }

            ApplicationId = applicationId;
            ApplicationName = applicationName;
            SelectedCollaborationPolicy = collaborationPolicy;
        }
        #endregion

        #region Private Fields
        private CollaborationPolicy _mSelectedCollaborationPolicy;
        #endregion

        #region Public Properties
        public string ApplicationId { get; }
        public string ApplicationName { get; }

        public CollaborationPolicy SelectedCollaborationPolicy
        {
            get => _mSelectedCollaborationPolicy;

            set
            {
                // Assigning the current value again returns early, so neither event fires and the
                // parent is not told of a change.
                if (_mSelectedCollaborationPolicy == value) return;

                _mSelectedCollaborationPolicy = value;
                OnPropertyChanged(nameof(SelectedCollaborationPolicy));
                OnChanged();
            }
        }
        #endregion

        #region Public Events
        public event EventHandler Changed;
        #endregion

        #region Private Helpers
        private void OnChanged() => Changed?.Invoke(this, new EventArgs());
        #endregion        
    }
}
