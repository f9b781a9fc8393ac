/*
 * Tracks which full-window overlays are shown: settings, SCDA upgrade, cache configuration,
 * data-recovery progress and result, and locked files on disconnect, plus the widget message box
 * and the contact-support panel. Each overlay has a property slot whose setter also raises
 * IsAnyOverlayVisible. Most Show methods create an overlay view model, put it in its slot, and
 * await a TaskCompletionSource that the overlay's CloseRequested event completes. They then clear
 * the slot, so the returned task ends when the user closes the overlay. Several of them first
 * close or temporarily remove an open settings overlay, so settings is never left showing under
 * them.
 */
using Common;
using Common.Dialog;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.AdvancedView.Queries;
using WelraVik.application.Settings.Model;
using WelraVik.application.Settings.ViewModels;
using WelraVik.application.WidgetMessageBox;
using WelraVik.IPC.Models;
using WelraVik.Properties;
using WelraVik.Utils.MessageMediators;
using WelraVik.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using WidgetMessageBoxOwnerViewModel = WelraVik.application.WidgetMessageBox.IWidgetMessageBoxOwner;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class OverlayHandlerViewModel : ObservableObject
    {
        /// <summary>
        /// Subscribes to message-box state changes, the contact-support close button, and the
        /// static widget-message mediator. Contact support is opened and closed only through these
        /// events.
        /// </summary>
        public OverlayHandlerViewModel(
            WidgetMessageBoxOwnerViewModel widgetMessageBoxOwnerViewModel,
            SettingsViewModelBase settingsViewModel,
            ContactSupportVM contactSupportViewModel,
            IViewModel actionMessageViewModel)
        {
            _mWidgetMessageBoxOwnerViewModel = widgetMessageBoxOwnerViewModel;
            _mSettingsViewModel = settingsViewModel;
            _mWidgetMessageBoxOwnerViewModel.PropertyChanged += OnWidgetMessageBoxOwnerPropertyChanged;
            _mActionMessageViewModel = actionMessageViewModel;
            _mContactSupportViewModel = contactSupportViewModel;
            _mContactSupportViewModel.CloseButtonPressed += OnContactSupportClosed;

            WelraVik.ViewModel.WidgetMessages.Mediator.MessageReceived += OnWidgetMessageReceived;
        }

        #region Overlay Management Properties

        /// <summary>
        /// Computed rather than stored. It stays correct because every setter that feeds it, and
        /// the message-box property handler, raise a change for it as well.
        /// </summary>
        public bool IsAnyOverlayVisible =>
            SettingsOverlayViewModel != null ||
            ScdaUpgradeOverlayViewModel != null ||
            ABCCacheConfigurationOverlayViewModel != null ||
            DataRecoveryInProgressOverlayViewModel != null ||
            DataRecoveryCompletedOverlayViewModel != null ||
            LockedFilesOnDisconnectOverlayViewModel != null ||
            _mWidgetMessageBoxOwnerViewModel.IsWidgetMessageBoxOpen ||
            IsContactSupportOpen;

        #endregion

        #region WidgetMessageBox Properties

        public IViewModel ActionMessageViewModel => _mActionMessageViewModel;

        public WidgetMessageBoxOwnerViewModel WidgetMessageBoxOwnerViewModel => _mWidgetMessageBoxOwnerViewModel;

        /// <summary>
        /// Returns false if the owner is null, although the constructor already dereferences it
        /// when subscribing.
        /// </summary>
        public bool IsWidgetMessageBoxOpen => _mWidgetMessageBoxOwnerViewModel?.IsWidgetMessageBoxOpen ?? false;

        private void OnWidgetMessageBoxOwnerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof here gives the plain string "IsWidgetMessageBoxOpen", which matches the
            // owner's property of the same name.
            if (e.PropertyName == nameof(IsWidgetMessageBoxOpen))
            {
                OnPropertiesChanged(nameof(IsAnyOverlayVisible), nameof(IsWidgetMessageBoxOpen));
            }
        }

        #endregion

        #region ContactSupport Properties

        public ContactSupportVM ContactSupportViewModel => _mContactSupportViewModel;

        public bool IsContactSupportOpen
        {
            get => _mIsContactSupportOpen;
            set
            {
                // Skips notification when the value is unchanged. Repeated open messages therefore
                // raise nothing.
                if (_mIsContactSupportOpen == value)
                {
                    return;
                }

                _mIsContactSupportOpen = value;
                OnPropertiesChanged(nameof(IsContactSupportOpen), nameof(IsAnyOverlayVisible));
            }
        }

        private void OnContactSupportClosed()
        {
            IsContactSupportOpen = false;
        }

        private void OnWidgetMessageReceived(string message)
        {
            // Only the command part of the message is used; the second output is discarded.
            // Commands other than "ContactSupportDialog" are ignored.
            var command = WidgetMessages.CrackCommandMessage(message, out var _);

            switch (command)
            {
                case "ContactSupportDialog":
                    IsContactSupportOpen = true;
                    return;

            }
        }

        #endregion

        #region Settings Overlay Properties

        public IOverlayViewModel SettingsOverlayViewModel
        {
            get => _mSettingsOverlayViewModel;
            set
            {
                // Reference comparison. Assigning the same instance again raises no notifications.
                // The same guard is used by every overlay slot below.
                if (_mSettingsOverlayViewModel == value)
                {
                    return;
                }

                _mSettingsOverlayViewModel = value;
                OnPropertiesChanged(nameof(SettingsOverlayViewModel), nameof(IsAnyOverlayVisible));
            }
        }

        #endregion

        #region SCDA Upgrade Overlay Properties

        public IOverlayViewModel ScdaUpgradeOverlayViewModel
        {
            get => _mScdaUpgradeOverlayViewModel;
            set
            {
                if (_mScdaUpgradeOverlayViewModel == value)
                {
                    return;
                }

                _mScdaUpgradeOverlayViewModel = value;
                OnPropertiesChanged(nameof(ScdaUpgradeOverlayViewModel), nameof(IsAnyOverlayVisible));
            }
        }

        #endregion

        #region ABC Cache Configuration Overlay Properties

        public IOverlayViewModel ABCCacheConfigurationOverlayViewModel
        {
            get => _mABCCacheConfigurationOverlayViewModel;
            set
            {
                if (_mABCCacheConfigurationOverlayViewModel == value)
                {
                    return;
                }

                _mABCCacheConfigurationOverlayViewModel = value;
                OnPropertiesChanged(nameof(ABCCacheConfigurationOverlayViewModel), nameof(IsAnyOverlayVisible));
            }
        }

        #endregion

        #region Data Recovery Overlay Properties

        public DataRecoveryInProgressOverlayViewModel DataRecoveryInProgressOverlayViewModel
        {
            get => _mDataRecoveryInProgressOverlayViewModel;
            set
            {
                if (_mDataRecoveryInProgressOverlayViewModel == value)
                {
                    return;
                }

                _mDataRecoveryInProgressOverlayViewModel = value;
                OnPropertiesChanged(nameof(DataRecoveryInProgressOverlayViewModel), nameof(IsAnyOverlayVisible));
            }
        }

        public DataRecoveryCompletedOverlayViewModel DataRecoveryCompletedOverlayViewModel
        {
            get => _mDataRecoveryCompletedOverlayViewModel;
            set
            {
                if (_mDataRecoveryCompletedOverlayViewModel == value)
                {
                    return;
                }

                _mDataRecoveryCompletedOverlayViewModel = value;
                OnPropertiesChanged(nameof(DataRecoveryCompletedOverlayViewModel), nameof(IsAnyOverlayVisible));
            }
        }

        #endregion

        #region Locked Files On Disconnect Overlay Properties

        public IOverlayViewModel LockedFilesOnDisconnectOverlayViewModel
        {
            get => _mLockedFilesOnDisconnectOverlayViewModel;
            set
            {
                if (_mLockedFilesOnDisconnectOverlayViewModel == value)
                {
                    return;
                }

                _mLockedFilesOnDisconnectOverlayViewModel = value;
                OnPropertiesChanged(nameof(LockedFilesOnDisconnectOverlayViewModel), nameof(IsAnyOverlayVisible));
            }
        }

        /// <summary>
        /// Single-drive form: wraps the one drive into a one-element list and passes its id as
        /// scopeDriveId to the all-drives method.
        /// </summary>
        public Task ShowLockedFilesOnDisconnectOverlay(
            List<Drive> groupDrives,
            string driveId,
            string driveLetter,
            string mountPoint,
            List<ManuallyLockedFile> initialFiles,
            IGetManuallyLockedFilesQuery getLockedFilesQuery,
            IUnlockFileCommand unlockCommand)
            => ShowLockedFilesOnDisconnectOverlayForAllDrives(
                groupDrives,
                new List<(string DriveId, string DriveLetter, string MountPoint, List<ManuallyLockedFile> InitialFiles)>
                {
            (driveId, driveLetter, mountPoint, initialFiles)
                },
                getLockedFilesQuery,
                unlockCommand,
                scopeDriveId: driveId);

        public async Task ShowLockedFilesOnDisconnectOverlayForAllDrives(
            List<Drive> allDrives,
            List<(string DriveId, string DriveLetter, string MountPoint, List<ManuallyLockedFile> InitialFiles)> driveData,
            IGetManuallyLockedFilesQuery getLockedFilesQuery,
            IUnlockFileCommand unlockCommand,
            string scopeDriveId = null)
        {
            // Only a settings overlay of the concrete SettingsOverlayViewModel type is closed; the
            // request goes through its CloseCommand.
            if (SettingsOverlayViewModel is SettingsOverlayViewModel openSettings)
            {
                openSettings.CloseCommand.Execute(null);
            }

            var viewModel = new LockedFilesOnDisconnectOverlayViewModel(
                allDrives,
                driveData,
                getLockedFilesQuery,
                unlockCommand,
                scopeDriveId);

            // The bool result is ignored; the task only signals closing. TrySetResult lets a
            // second CloseRequested pass without throwing.
            var tcs = new TaskCompletionSource<bool>();
            viewModel.CloseRequested += (sender, result) => tcs.TrySetResult(true);

            LockedFilesOnDisconnectOverlayViewModel = viewModel;
            await tcs.Task;
            // The slot is cleared only after the overlay reports closing, so IsAnyOverlayVisible
            // stays true for its whole lifetime.
            LockedFilesOnDisconnectOverlayViewModel = null;
        }

        #endregion

        public async Task ShowSettingsOverlay(string tabName = null)
        {
            var overlayVM = new SettingsOverlayViewModel(_mSettingsViewModel);

            // "OfflineFolders" maps to the OfflineFolders tab and "Drives" to ManageDrives; any
            // other name requests no tab. With no name, the current tab is told it was opened
            // instead.
            if (tabName != null)
            {
                switch (tabName)
                {
                    case "OfflineFolders":
                        _mSettingsViewModel.RequestTab(Settings.Model.Tabs.OfflineFolders);
                        break;
                    case "Drives":
                        _mSettingsViewModel.RequestTab(Settings.Model.Tabs.ManageDrives);
                        break;
                }
            }
            else
            {
                _mSettingsViewModel.SelectedTab?.OnTabOpened();
            }

            var tcs = new TaskCompletionSource<bool>();
            // A null DialogResult counts as false. Callers only learn that the overlay closed,
            // because this method returns a plain Task.
            overlayVM.CloseRequested += (sender, result) => tcs.TrySetResult(result.DialogResult ?? false);

            SettingsOverlayViewModel = overlayVM;

            await tcs.Task;

            SettingsOverlayViewModel = null;
        }

        public async Task<bool> TryCloseSettingsOverlay()
        {
            // Returns true when no settings overlay of the concrete type is open, since there is
            // nothing to close.
            if (!(SettingsOverlayViewModel is SettingsOverlayViewModel overlay))
            {
                return true;
            }

            // A missing selected tab counts as allowing navigation. If the tab refuses, the
            // overlay stays open and false is returned.
            var canNavigateAway = await (_mSettingsViewModel.SelectedTab?.CanNavigateAway() ?? Task.FromResult(true));
            if (!canNavigateAway)
            {
                return false;
            }

            overlay.CloseCommand.Execute(null);
            return true;
        }

        public async Task<ScdaOverlayResult> ShowSCDAUpgradeOverlay()
        {
            var overlayViewModel = new SCDAUpgradeOverlayViewModel();
            var tcs = new TaskCompletionSource<ScdaOverlayResult>();
            // The result is read from the overlay's own Result property, not from the event
            // arguments.
            overlayViewModel.CloseRequested += (sender, result) => tcs.TrySetResult(overlayViewModel.Result);

            ScdaUpgradeOverlayViewModel = overlayViewModel;

            var overlayResult = await tcs.Task;

            ScdaUpgradeOverlayViewModel = null;

            return overlayResult;
        }

        public async Task<bool> ShowABCCacheConfigurationOverlay(string username, string actualCysavikDomain)
        {
            // Remembers any settings overlay and removes it while the cache configuration is
            // shown, then puts it back afterwards. It is removed without executing its close
            // command.
            var settingsOverlayVM = SettingsOverlayViewModel;
            if (SettingsOverlayViewModel != null)
            {
                SettingsOverlayViewModel = null;
            }

            var overlayViewModel = new ABCCacheConfigurationOverlayViewModel(username, actualCysavikDomain);
            var tcs = new TaskCompletionSource<bool>();
            overlayViewModel.CloseRequested += (sender, result) => tcs.TrySetResult(result.DialogResult ?? false);

            ABCCacheConfigurationOverlayViewModel = overlayViewModel;
            // Initialize runs after the slot is set, so the overlay is already visible while it
            // loads. Closing can still only complete once the tcs is awaited below.
            await overlayViewModel.Initialize();

            var overlayResult = await tcs.Task;

            ABCCacheConfigurationOverlayViewModel = null;
            if (settingsOverlayVM != null)
            {
                SettingsOverlayViewModel = settingsOverlayVM;
            }

            return overlayResult;
        }

        /// <summary>
        /// Has no effect if a progress overlay is already shown, so repeated calls create only one.
        /// </summary>
        public void ShowDataRecoveryInProgressOverlay()
        {
            if (DataRecoveryInProgressOverlayViewModel == null)
            {
                if (SettingsOverlayViewModel as SettingsOverlayViewModel is { } overlayVM)
                {
                    overlayVM.CloseCommand.Execute(null);
                }

                DataRecoveryInProgressOverlayViewModel = new DataRecoveryInProgressOverlayViewModel();
            }
        }

        public void HideDataRecoveryInProgressOverlay()
        {
            if (DataRecoveryInProgressOverlayViewModel != null)
            {
                // Close is called before the slot is cleared, so the overlay is notified while it
                // is still the current instance.
                DataRecoveryInProgressOverlayViewModel.Close();
                DataRecoveryInProgressOverlayViewModel = null;
            }
        }

        public void ShowDataRecoveryFailureOverlay()
        {
            if (SettingsOverlayViewModel as SettingsOverlayViewModel is { } overlayVM)
            {
                overlayVM.CloseCommand.Execute(null);
            }

            var viewModel = new DataRecoveryCompletedOverlayViewModel();
            // Not awaited. The overlay clears its own slot when it requests closing, and a second
            // call simply replaces any result overlay already shown.
            viewModel.CloseRequested += (sender, args) => DataRecoveryCompletedOverlayViewModel = null;
            DataRecoveryCompletedOverlayViewModel = viewModel;

        }

        #region Global Variables

        /// <summary>
        /// Both are set once in the constructor and never reassigned in the code shown.
        /// </summary>
        private WidgetMessageBoxOwnerViewModel _mWidgetMessageBoxOwnerViewModel;
        private SettingsViewModelBase _mSettingsViewModel;

        #endregion

        #region ContactSupport Global Variables

        ContactSupportVM _mContactSupportViewModel;

        #endregion

        #region WidgetMessageBox Variables

        private IViewModel _mActionMessageViewModel;

        #endregion

        #region ContactSupport Variables

        private bool _mIsContactSupportOpen;

        #endregion

        #region Settings Overlay Variables

        /// <summary>
        /// Each slot below holds the currently shown overlay, or null while that overlay is closed.
        /// </summary>
        private IOverlayViewModel _mSettingsOverlayViewModel;

        #endregion

        #region SCDA Upgrade Overlay Variables

        private IOverlayViewModel _mScdaUpgradeOverlayViewModel;

        #endregion

        #region ABC Cache Configuration Overlay Variables

        private IOverlayViewModel _mABCCacheConfigurationOverlayViewModel;

        #endregion

        #region Data Recovery Overlay Variables

        private DataRecoveryInProgressOverlayViewModel _mDataRecoveryInProgressOverlayViewModel;
        private DataRecoveryCompletedOverlayViewModel _mDataRecoveryCompletedOverlayViewModel;

        #endregion

        #region Locked Files On Disconnect Overlay Variables

        private IOverlayViewModel _mLockedFilesOnDisconnectOverlayViewModel;

        #endregion
    }
}
