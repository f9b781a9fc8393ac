/*
 * Runs the user-facing drive operations: configure, connect, disconnect, reconnect, remove, and
 * turning smart cache on or off. Each public operation first checks the drive's ConnectionState
 * and DriveStatus, asks the user through widget message boxes when pending syncs or affected
 * folders exist, sets DriveStatus to a transitional value, and then runs a command that addresses
 * the drive by its DriveId. Results come back as FluentResults Result values. Disconnect, both
 * removals and both smart cache toggles first run a shared helper that gathers manually locked
 * files for mounted drives of the same domain and user, and it may open an overlay. Configure may
 * disconnect the drive and reconnect it afterward, and it notifies subscribed DriveConfiguredDTO
 * observers only when it did not reconnect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.AdvancedView.Queries;
using WelraVik.application.Common.Errors;
using WelraVik.application.ConnectedFolders.Commands;
using WelraVik.application.Drives.DTOs;
using WelraVik.application.Drives.Errors;
using WelraVik.application.Drives.Factories;
using WelraVik.application.Drives.Queries;
using WelraVik.application.Drives.Results;
using WelraVik.application.Drives.ViewModels;
using WelraVik.application.OfflineFolders.Commands;
using WelraVik.application.OfflineFolders.DTOs;
using WelraVik.application.Utils;
using WelraVik.application.WidgetMessageBox;
using WelraVik.application.WidgetMessageBox.Results;
using WelraVik.application.WidgetMessageBox.ViewModels;
using WelraVik.application.WidgetMessageBox.ViewModels.ManageDrives;
using WelraVik.application.WidgetMessageBox.ViewModels.SCDA;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using WelraVik.ViewModel;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Common;
using WelraVik.Properties;

namespace WelraVik.application.Drives
{
    /// <summary>
    /// Also acts as the IObservable source for drive-configured notifications. Subscribers are kept
    /// in the injected observer list.
    /// </summary>
    public class DriveFacade
        :
            IDriveFacade,
            IObservable<DriveConfiguredDTO>
    {
        private readonly WidgetMessageBox.IWidgetMessageFacade _mWidgetMessageFacade;
        private readonly IDisconnectDriveWELNOVELCommand _mDisconnectDriveWELNOVELCommand;
        private readonly IConnectDriveWELNOVELCommand _mConnectDriveWELNOVELCommand;
        private readonly IUpdateDriveWELNOVELCommand _mUpdateDriveWELNOVELCommand;
        private readonly IGetNumberOfPendingSyncQuery _mGetNumberOfPendingSyncQuery;
        private readonly IRemoveDriveWELNOVELCommand _mRemoveDriveWELNOVELCommand;
        /// <summary>
        /// Builds the ConfigureDriveViewModel shown by Configure from the drive being configured.
        /// </summary>
        private readonly IFactory<ConfigureDriveViewModel, ConfigureDriveViewModelCreationParameters> _mConfigureDriveViewModelFactory;
        /// <summary>
        /// Returns the current connected drives. Configure uses it to get a fresh Drive object
        /// before reconnecting, and the locked-file helpers use it to find sibling drives.
        /// </summary>
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        /// <summary>
        /// Used only by Connect, to re-authenticate a drive whose connect attempt reports
        /// NotAuthorized or InvalidMountPoint.
        /// </summary>
        private readonly IAddDriveFacade _mAddDriveFacade;
        /// <summary>
        /// The same list instance is handed to every DriveConfiguredUnsubscriber that Subscribe
        /// returns, so they all share one collection with this facade.
        /// </summary>
        private readonly IList<IObserver<DriveConfiguredDTO>> _mDriveConfiguredObservers;
        /// <summary>
        /// Gates Remove, RemoveSCDA and both locked-file helpers. While offline, removal fails and
        /// lock lookups are skipped.
        /// </summary>
        private readonly IAppModeChecker _mAppModeChecker;
        private readonly IRemoveOfflineFoldersCommand _mRemoveOfflineFoldersCommand;
        private readonly IGetOfflineFoldersWELNOVELQuery _mGetOfflineFoldersWELNOVELQuery;
        private readonly IDisconnectConnectedFolderCommand _mDisconnectConnectedFolderCommand;
        private readonly IGetConnectedFoldersWELNOVELQuery _mGetConnectedFoldersWELNOVELQuery;
        private readonly IDisableSCDACommand _mDisableSCDACommand;
        private readonly IEnableSCDACommand _mEnableSCDACommand;
        /// <summary>
        /// Used by RemoveSCDA instead of the pending sync query. It yields isSingleDrive and
        /// uploadPendingFiles for a username, domain and drive id.
        /// </summary>
        private readonly IGetSCDADriveQuery _mGetSCDADrivesQuery;
        private readonly IGetCacheConfigurationWELNOVELQuery _mGetCacheConfigurationWELNOVELQuery;
        /// <summary>
        /// Passed to the lock grouping helper and to the locked-files overlays, so lookups and the
        /// overlay use the same query.
        /// </summary>
        private readonly IGetManuallyLockedFilesQuery _mGetManuallyLockedFilesQuery;
        private readonly IUnlockFileCommand _mUnlockFileCommand;
        /// <summary>
        /// Shared by all instances. It logs only warnings from per-drive lock lookups that fail in
        /// ResolveGroupLocks.
        /// </summary>
        private static readonly Logger _mLogger = LogHelper.GetLogger("DriveFacade");

        /// <summary>
        /// Every dependency except driveConfiguredObservers is checked, and a null one throws
        /// ArgumentNullException naming that parameter.
        /// </summary>
        public DriveFacade(
            WidgetMessageBox.IWidgetMessageFacade widgetMessageFacade,
            IDisconnectDriveWELNOVELCommand disconnectDriveWELNOVELCommand,
            IConnectDriveWELNOVELCommand connectDriveWELNOVELCommand,
            IUpdateDriveWELNOVELCommand updateDriveWELNOVELCommand,
            IGetNumberOfPendingSyncQuery getNumberOfPendingSyncQuery,
            IRemoveDriveWELNOVELCommand removeDriveWELNOVELCommand,
            IFactory<ConfigureDriveViewModel, ConfigureDriveViewModelCreationParameters> configureDriveViewModelFactory,
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
            IAddDriveFacade addDriveFacade,
            IList<IObserver<DriveConfiguredDTO>> driveConfiguredObservers,
            IAppModeChecker appModeChecker,
            IRemoveOfflineFoldersCommand removeOfflineFoldersCommand,
            IGetOfflineFoldersWELNOVELQuery getOfflineFoldersWELNOVELQuery,
            IDisconnectConnectedFolderCommand disconnectConnectedFolderCommand,
            IGetConnectedFoldersWELNOVELQuery getConnectedFoldersWELNOVELQuery,
            IDisableSCDACommand disableSCDACommand,
            IEnableSCDACommand enableSCDACommand,
            IGetSCDADriveQuery getSCDADriveQuery,
            IGetCacheConfigurationWELNOVELQuery getCacheConfigurationWELNOVELQuery,
            IGetManuallyLockedFilesQuery getManuallyLockedFilesQuery,
            IUnlockFileCommand unlockFileCommand
        )
        {
            _mWidgetMessageFacade = widgetMessageFacade ?? throw new ArgumentNullException(nameof(widgetMessageFacade));

            _mDisconnectDriveWELNOVELCommand = disconnectDriveWELNOVELCommand ?? throw new ArgumentNullException(nameof(disconnectDriveWELNOVELCommand));
            _mConnectDriveWELNOVELCommand = connectDriveWELNOVELCommand ?? throw new ArgumentNullException(nameof(connectDriveWELNOVELCommand));
            _mUpdateDriveWELNOVELCommand = updateDriveWELNOVELCommand ?? throw new ArgumentNullException(nameof(updateDriveWELNOVELCommand));
            _mGetNumberOfPendingSyncQuery = getNumberOfPendingSyncQuery ?? throw new ArgumentNullException(nameof(getNumberOfPendingSyncQuery));
            _mRemoveDriveWELNOVELCommand = removeDriveWELNOVELCommand ?? throw new ArgumentNullException(nameof(removeDriveWELNOVELCommand));
            _mConfigureDriveViewModelFactory = configureDriveViewModelFactory ?? throw new ArgumentNullException(nameof(configureDriveViewModelFactory));
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery ?? throw new ArgumentNullException(nameof(getConnectedDrivesWELNOVELQuery));
            _mAddDriveFacade = addDriveFacade ?? throw new ArgumentNullException(nameof(addDriveFacade));
            _mDriveConfiguredObservers = driveConfiguredObservers;
            _mAppModeChecker = appModeChecker ?? throw new ArgumentNullException(nameof(appModeChecker));
            _mRemoveOfflineFoldersCommand = removeOfflineFoldersCommand ?? throw new ArgumentNullException(nameof(removeOfflineFoldersCommand));
            _mGetOfflineFoldersWELNOVELQuery = getOfflineFoldersWELNOVELQuery ?? throw new ArgumentNullException(nameof(getOfflineFoldersWELNOVELQuery));
            _mDisconnectConnectedFolderCommand = disconnectConnectedFolderCommand ?? throw new ArgumentNullException(nameof(disconnectConnectedFolderCommand));
            _mGetConnectedFoldersWELNOVELQuery = getConnectedFoldersWELNOVELQuery ?? throw new ArgumentNullException(nameof(getConnectedFoldersWELNOVELQuery));
            _mDisableSCDACommand = disableSCDACommand ?? throw new ArgumentNullException(nameof(disableSCDACommand));
            _mEnableSCDACommand = enableSCDACommand ?? throw new ArgumentNullException(nameof(enableSCDACommand));
            _mGetSCDADrivesQuery = getSCDADriveQuery ?? throw new ArgumentNullException(nameof(getSCDADriveQuery));
            _mGetCacheConfigurationWELNOVELQuery = getCacheConfigurationWELNOVELQuery ?? throw new ArgumentNullException(nameof(getCacheConfigurationWELNOVELQuery));
            _mGetManuallyLockedFilesQuery = getManuallyLockedFilesQuery ?? throw new ArgumentNullException(nameof(getManuallyLockedFilesQuery));
            _mUnlockFileCommand = unlockFileCommand ?? throw new ArgumentNullException(nameof(unlockFileCommand));
        }

        /// <summary>
        /// Reconfigures label, letter and mount point. A connected drive must be disconnected first
        /// and is reconnected on every exit path after the configuration dialog, except when the
        /// update command fails. Folders that fall outside the new mount point can be unsubscribed
        /// once the user confirms. A user cancellation at any dialog returns Ok, so only real
        /// failures reach the caller as errors.
        /// </summary>
        public async Task<Result> Configure(ConfigureParametersDTO parameters)
        {
            var drive = parameters.Drive;
            var shouldReconnect = false;

            // Passed as the final argument to whichever inaccessible-folders dialog is shown.
            var maxDisplayedFolders = 3;
            // Stays null when no folder dialog was shown, meaning the update proceeds and nothing
            // is removed. Otherwise it holds the user's yes or no.
            bool? shouldRemoveSyncedFolders = null;

            // The folder lists are read before the drive is disconnected or changed.
            // ValueOrDefault gives null for a failed query, and an empty list is used then, so a
            // failed lookup means no folders are considered inaccessible.
            var offlineFolders = (await _mGetOfflineFoldersWELNOVELQuery.Get(drive.DriveId)).ValueOrDefault ??
                                 new List<OfflineFolderData>();
            var connectedFolders = (await _mGetConnectedFoldersWELNOVELQuery.Get(drive.DriveId)).ValueOrDefault ??
                                   new List<ConnectedFolderData>();
            var offlineFoldersToUnsubscribe = new List<OfflineFolderData>();
            var connectedFoldersToUnsubscribe = new List<ConnectedFolderData>();

            // Only these three states count as disconnected. Any other state means the drive must
            // be disconnected before its configuration can change. Connect and Reconnect use the
            // same three-state test.
            if (drive.ConnectionState != DriveConnectionState.NotConnected &&
                drive.ConnectionState != DriveConnectionState.MassConfigurationDriveDisconnected &&
                drive.ConnectionState != DriveConnectionState.SmartCacheDisconnected)
            {
                var shouldDisconnect = await _mWidgetMessageFacade.ShowMessageBox<ConfigureDriveWidgetMessageBoxViewModel, bool>(
                    new ConfigureDriveWidgetMessageBoxViewModel()
                );
                if (!shouldDisconnect)
                {
                    // Declining the disconnect prompt is not an error. Nothing has been changed
                    // yet.
                    return Result.Ok();
                }
                var disconnectResult = await DisconnectDrive(drive);
                if (disconnectResult.IsFailed)
                {
                    return disconnectResult;
                }
                // Records that this method disconnected the drive, so both the abort path and the
                // success path reconnect it.
                shouldReconnect = true;
            }

            // Cancelling this dialog produces a failed result carrying UserCanceledOperationError,
            // which is turned into Ok further down.
            var configurationResult = await _mWidgetMessageFacade.ShowMessageBox<ConfigureDriveViewModel, Result<ConfigureDriveResult>>(
                _mConfigureDriveViewModelFactory.Create(
                    new ConfigureDriveViewModelCreationParameters(drive)
                )
            );


            if (!configurationResult.IsFailed)
            {

                // Each list holds the existing folders whose paths do not start with the mount
                // point the user just chose. These folders would no longer be reachable under the
                // new configuration.
                offlineFoldersToUnsubscribe = SearchForInaccesableOfflineFolders(offlineFolders, configurationResult.Value.MountPoint);
                connectedFoldersToUnsubscribe = SearchForInaccessibleConnectedFolders(connectedFolders, configurationResult.Value.MountPoint);

                // With both kinds present, one combined dialog lists them together, sorted by size
                // from largest to smallest. For example, an offline folder of size 5 and a
                // connected folder of size 10 are listed with the connected folder first.
                if (offlineFoldersToUnsubscribe.Any() && connectedFoldersToUnsubscribe.Any())
                {
                    shouldRemoveSyncedFolders = await _mWidgetMessageFacade.ShowMessageBox<
                        InaccessibleSyncedFoldersWidgetMessageBoxViewModel,
                        bool
                    >(
                        new InaccessibleSyncedFoldersWidgetMessageBoxViewModel(
                            offlineFoldersToUnsubscribe
                                .Select(o => new WidgetFolderNameSize(o.Path, o.FolderSize))
                                .Concat(connectedFoldersToUnsubscribe.Select(o => new WidgetFolderNameSize(o.LocalPath, o.FolderSize)))
                                .OrderByDescending(o => o.Size).ToList(), maxDisplayedFolders
                        )
                    );
                }
                else if (offlineFoldersToUnsubscribe.Any())
                {
                    shouldRemoveSyncedFolders = await _mWidgetMessageFacade.ShowMessageBox<
                        InaccessibleOfflineFoldersWidgetMessageBoxViewModel,
                        bool
                    >(
                        new InaccessibleOfflineFoldersWidgetMessageBoxViewModel(
                            offlineFoldersToUnsubscribe
                                .Select(o => new WidgetFolderNameSize(o.Path, o.FolderSize)).ToList(), maxDisplayedFolders
                        )
                    );
                }
                else if (connectedFoldersToUnsubscribe.Any())
                {
                    shouldRemoveSyncedFolders = await _mWidgetMessageFacade.ShowMessageBox<
                        InaccessibleConnectedFoldersWidgetMessageBoxViewModel,
                        bool
                    >(
                        new InaccessibleConnectedFoldersWidgetMessageBoxViewModel(
                            connectedFoldersToUnsubscribe
                                .Select(o => new WidgetFolderNameSize(o.LocalPath, o.FolderSize)).ToList(), maxDisplayedFolders
                        )
                    );
                }
            }
            
            // Aborts on a failed or cancelled configuration, or when the user refused to drop the
            // inaccessible folders. In the refusal case configurationResult succeeded, so the
            // ToResult at the end of this block returns Ok and the drive keeps its old settings.
            if (configurationResult.IsFailed || (shouldRemoveSyncedFolders.HasValue && !shouldRemoveSyncedFolders.Value))
            {
                if (shouldReconnect)
                {
                    // The drive is looked up again rather than reusing the parameter, so
                    // ConnectDrive acts on the current Drive object. If the drive is gone, the
                    // result is DriveDoesNotExistsError.
                    var drives = await _mGetConnectedDrivesWELNOVELQuery.Get();
                    var reconnectingDrive = drives.FirstOrDefault(_drive => _drive.DriveId == drive.DriveId);
                    if (reconnectingDrive == null)
                    {
                        return Result.Fail(new DriveDoesNotExistsError(drive.DriveId));
                    }
                    var res = await ConnectDrive(reconnectingDrive);
                    if (res.IsFailed)
                    {
                        // A reconnect failure replaces whatever the configuration dialog returned.
                        return res.ToResult();
                    }
                }


                // Cancellation is reported as success so callers do not treat it as an error. Any
                // other dialog failure is passed on unchanged.
                if (configurationResult.HasError<UserCanceledOperationError>())
                {
                    return Result.Ok();
                }
                return configurationResult.ToResult();
            }

            var configureDriveResult = configurationResult.Value;

            // Sends the new label, letter and mount point from the dialog in a single command for
            // this DriveId.
            var updateDriveResult = await _mUpdateDriveWELNOVELCommand.Execute(
                drive.DriveId,
                configureDriveResult.Label,
                configureDriveResult.Letter,
                configureDriveResult.MountPoint
            );

            if (updateDriveResult.IsFailed)
            {
                return updateDriveResult;
            }

            // The saved message appears once the update succeeds, before any reconnect is
            // attempted.
            WidgetMessages.ShowWidgetActionMessage(Resources.ConfigureDriveSavedMessage_Text);

            // Mirrors the reconnect in the abort path, restoring the connection that this method
            // removed earlier.
            if (shouldReconnect)
            {
                var drives = await _mGetConnectedDrivesWELNOVELQuery.Get();
                var reconnectingDrive = drives.FirstOrDefault(_drive => _drive.DriveId == drive.DriveId);
                if (reconnectingDrive == null)
                {
                    return Result.Fail(new DriveDoesNotExistsError(drive.DriveId));
                }
                var res = await ConnectDrive(reconnectingDrive);
                if (res.IsFailed)
                {
                    return res.ToResult();
                }
            }
            else
            {
                // Observers hear about the change only when the drive was already disconnected on
                // entry.
                NotifyDriveConfiguredObservers();
            }

            // Folder cleanup runs only on an explicit yes, after the update and reconnect have
            // succeeded.
            if (shouldRemoveSyncedFolders.HasValue && shouldRemoveSyncedFolders.Value)
            {
                if (offlineFoldersToUnsubscribe.Any())
                {
                    UnsubscribeFolders(drive.DriveId, offlineFoldersToUnsubscribe);
                }

                if (connectedFoldersToUnsubscribe.Any())
                {
                    DisconnectFolders(drive.DriveId, connectedFoldersToUnsubscribe);
                }
            }

            return Result.Ok();
        }

        /// <summary>
        /// Each observer receives its own new, empty DriveConfiguredDTO. The list is iterated
        /// directly, so it must not change during the loop.
        /// </summary>
        private void NotifyDriveConfiguredObservers()
        {
            foreach (var observer in _mDriveConfiguredObservers)
            {
                observer.OnNext(new DriveConfiguredDTO());
            }
        }

        /// <summary>
        /// The transitional status is set on the passed Drive before the command runs, and this
        /// method does not change it afterward. Disconnect and Reconnect read it to reject repeated
        /// requests.
        /// </summary>
        private async Task<Result> DisconnectDrive(Drive drive)
        {
            drive.DriveStatus = DriveStatus.Disconnecting;
            return await _mDisconnectDriveWELNOVELCommand.Execute(drive.DriveId);
        }

        /// <summary>
        /// Connects a drive that is in one of the three disconnected states and is not already
        /// connecting. Once the connect command itself succeeds, the method returns Ok whatever
        /// status code the response carries. An authorization or mount point problem leads to
        /// re-authentication rather than an error.
        /// </summary>
        public async Task<Result> Connect(ConnectParametersDTO parameters)
        {
            var drive = parameters.Drive;

            if (drive.ConnectionState != DriveConnectionState.NotConnected &&
                drive.ConnectionState != DriveConnectionState.MassConfigurationDriveDisconnected &&
                drive.ConnectionState != DriveConnectionState.SmartCacheDisconnected)
            {
                return Result.Fail(new DriveIsAlreadyConnectedError());
            }

            // Rejects a second request while ConnectDrive has left the drive marked as connecting.
            if (drive.DriveStatus == DriveStatus.Connecting)
            {
                return Result.Fail(new DriveIsBeingConnectedError());
            }

            var connectResult = await ConnectDrive(drive);
            if (connectResult.IsFailed)
            {
                // A failure of the command itself is returned. A response with a non-success
                // status code is handled by the switch below instead.
                return connectResult.ToResult();
            }

            var connectDriveResponse = connectResult.Value;
            switch (connectDriveResponse.StatusCode)
            {
                case ConnectDriveStatusCode.Success:
                    break;
                // Both codes lead to re-authentication through the add-drive facade. If that
                // returns false, the drive is marked Unmounted. Any status code without a case
                // here leaves the drive untouched.
                case ConnectDriveStatusCode.NotAuthorized:
                case ConnectDriveStatusCode.InvalidMountPoint:
                    if (!await _mAddDriveFacade.AuthenticateDrive(drive))
                    {
                        drive.DriveStatus = DriveStatus.Unmounted;
                    }

                    break;
            }

            return Result.Ok();
        }

        /// <summary>
        /// Marks the drive as Connecting before the command runs. Connect interprets the returned
        /// response, but Configure only checks whether the call failed.
        /// </summary>
        private async Task<Result<ConnectDriveResponse>> ConnectDrive(Drive drive)
        {
            drive.DriveStatus = DriveStatus.Connecting;
            return await _mConnectDriveWELNOVELCommand.Execute(drive.DriveId);
        }

        /// <summary>
        /// Disconnects after confirmation. Only NotConnected is rejected as already disconnected
        /// here, unlike the three-state test used by Connect. Unlike Configure, a user refusal
        /// returns UserCanceledOperationError.
        /// </summary>
        public async Task<Result> Disconnect(DisconnectParametersDTO parameters)
        {
            var drive = parameters.Drive;

            if (drive.ConnectionState == DriveConnectionState.NotConnected)
            {
                return Result.Fail(new DriveIsNotConnectedError(drive.DriveId));
            }

            if (drive.DriveStatus == DriveStatus.Disconnecting)
            {
                return Result.Fail(new DriveIsBeingDisconnectedError());
            }

            if (drive.DriveStatus == DriveStatus.Removing)
            {
                return Result.Fail(new DriveIsBeingRemovedError());
            }

            // A failed pending sync lookup stops the disconnect before any dialog is shown.
            var pendingSyncResult = await _mGetNumberOfPendingSyncQuery.Get(drive);
            if (pendingSyncResult.IsFailed)
            {
                return pendingSyncResult.ToResult();
            }

            // The user is asked only when syncs are pending. For example, a value of 4 shows the
            // warning with the drive label and 4, while 0 disconnects without asking.
            var shouldDisconnect = (pendingSyncResult.Value > 0) ? await _mWidgetMessageFacade.ShowMessageBox<
                DisconnectDriveWithFilesInActiveSyncWidgetMessageBoxViewModel,
                bool
            >(
                new DisconnectDriveWithFilesInActiveSyncWidgetMessageBoxViewModel(drive.Label, pendingSyncResult.Value)
            ) : true;
            
            if (!shouldDisconnect)
            {
                return Result.Fail(new UserCanceledOperationError());
            }

            // The locked-files overlay is awaited, so the disconnect starts only after the overlay
            // task completes or was skipped.
            await ShowLockedFilesDialogIfNeeded(drive);

            return await DisconnectDrive(drive);
        }

        /// <summary>
        /// Removes a drive after confirmation. Removal is refused while offline or while a removal
        /// is already in progress.
        /// </summary>
        public async Task<Result> Remove(RemoveParametersDTO parameters)
        {
            var drive = parameters.Drive;

            if (drive.DriveStatus == DriveStatus.Removing)
            {
                return Result.Fail(new DriveIsBeingRemovedError());
            }

            if (_mAppModeChecker.IsOffline())
            {
                return Result.Fail(new ApplicationIsOfflineError());
            }

            var pendingSyncResult = await _mGetNumberOfPendingSyncQuery.Get(drive);
            if (pendingSyncResult.IsFailed)
            {
                return pendingSyncResult.ToResult();
            }

            // Removal is always confirmed. A positive pending count shows the warning dialog with
            // that count, and zero shows the plain removal dialog.
            var shouldRemove = (pendingSyncResult.Value > 0) ? await _mWidgetMessageFacade.ShowMessageBox<
                RemoveWithFilesInActiveSyncDriveWidgetMessageBoxViewModel,
                bool
            >(
                new RemoveWithFilesInActiveSyncDriveWidgetMessageBoxViewModel(drive.Label, pendingSyncResult.Value)
            ) : await _mWidgetMessageFacade.ShowMessageBox<RemoveDriveWidgetMessageBoxViewModel, bool>(
                new RemoveDriveWidgetMessageBoxViewModel(drive.Label)
            );

            if (!shouldRemove)
            {
                return Result.Fail(new UserCanceledOperationError());
            }

            await ShowLockedFilesDialogIfNeeded(drive);
            // Removing is set only after the user confirmed and the locked-files step finished, so
            // a cancelled removal leaves the status as it was.
            drive.DriveStatus = DriveStatus.Removing;
            return await _mRemoveDriveWELNOVELCommand.Execute(drive.DriveId);
        }

        /// <summary>
        /// Same flow as Remove, but pending work comes from the SCDA drive query for the drive's
        /// username, domain and id.
        /// </summary>
        public async Task<Result> RemoveSCDA(RemoveParametersDTO parameters)
        {
            var drive = parameters.Drive;
            if (drive.DriveStatus == DriveStatus.Removing)
            {
                return Result.Fail(new DriveIsBeingRemovedError());
            }
            if (_mAppModeChecker.IsOffline())
            {
                return Result.Fail(new ApplicationIsOfflineError());
            }
            var pendingSyncResult = await _mGetSCDADrivesQuery.Get(drive.Username, drive.ActualCysavikDomain, drive.DriveId);

            if (pendingSyncResult.IsFailed)
            {
                return pendingSyncResult.ToResult();
            }

            // The warning dialog needs both flags. For example, isSingleDrive false with 7 pending
            // uploads still shows the plain removal dialog.
            var shouldRemove = (pendingSyncResult.Value.isSingleDrive && pendingSyncResult.Value.uploadPendingFiles > 0) ? await _mWidgetMessageFacade.ShowMessageBox<
                RemoveWithFilesInActiveSyncDriveWidgetMessageBoxViewModel,
                bool
            >(
                new RemoveWithFilesInActiveSyncDriveWidgetMessageBoxViewModel(drive.Label, pendingSyncResult.Value.uploadPendingFiles)
            ) : await _mWidgetMessageFacade.ShowMessageBox<RemoveDriveWidgetMessageBoxViewModel, bool>(
                new RemoveDriveWidgetMessageBoxViewModel(drive.Label)
            );

            if (!shouldRemove)
            {
                return Result.Fail(new UserCanceledOperationError());
            }

            await ShowLockedFilesDialogIfNeeded(drive);
            drive.DriveStatus = DriveStatus.Removing;
            return await _mRemoveDriveWELNOVELCommand.Execute(drive.DriveId);
        }

        /// <summary>
        /// Disconnects a connected drive that is not mid-disconnect or mid-removal, then always
        /// ends in Connect. A drive that is connected but in Disconnecting or Removing status skips
        /// the disconnect, and Connect then rejects it with DriveIsAlreadyConnectedError because
        /// its state is unchanged.
        /// </summary>
        public async Task<Result> Reconnect(ReconnectParametersDTO parameters)
        {
            var drive = parameters.Drive;

            if (drive.ConnectionState != DriveConnectionState.NotConnected &&
                drive.ConnectionState != DriveConnectionState.MassConfigurationDriveDisconnected &&
                drive.ConnectionState != DriveConnectionState.SmartCacheDisconnected &&
                drive.DriveStatus != DriveStatus.Disconnecting &&
                drive.DriveStatus != DriveStatus.Removing)
            {
                var pendingSyncResult = await _mGetNumberOfPendingSyncQuery.Get(drive);
                if (pendingSyncResult.IsFailed)
                {
                    return pendingSyncResult.ToResult();
                }

                // Same confirmation rule as Disconnect: ask only when syncs are pending, otherwise
                // continue.
                var shouldDisconnect = (pendingSyncResult.Value > 0)
                    ? await _mWidgetMessageFacade.ShowMessageBox<
                        DisconnectDriveWithFilesInActiveSyncWidgetMessageBoxViewModel,
                        bool
                    >(
                        new DisconnectDriveWithFilesInActiveSyncWidgetMessageBoxViewModel(drive.Label,
                            pendingSyncResult.Value)
                    )
                    : true;

                if (!shouldDisconnect)
                {
                    return Result.Fail(new UserCanceledOperationError());
                }

                // Logs the disconnect as a mass_config event with method Reconnect before the
                // command runs.
                LogEventHelper.LogEvent("mass_config", "drive_disconnect", drive.DriveId,
                    new JObject(new JProperty("method", "Reconnect")));
                var disconnectResult = await DisconnectDrive(drive);
                if (disconnectResult.IsFailed)
                {
                    return disconnectResult;
                }
                // The local state is reset by hand so that Connect's disconnected-state check
                // passes. Without it, Connect would still see the old connected state and fail.
                drive.ConnectionState = DriveConnectionState.NotConnected;
            }

            return await Connect(new ConnectParametersDTO(drive));
        }

        /// <summary>
        /// A duplicate observer is not added twice, but every call still returns a new unsubscriber
        /// for it.
        /// </summary>
        public IDisposable Subscribe(IObserver<DriveConfiguredDTO> observer)
        {
            if (!_mDriveConfiguredObservers.Contains(observer))
            {
                _mDriveConfiguredObservers.Add(observer);
            }

            return new DriveConfiguredUnsubscriber(_mDriveConfiguredObservers, observer);
        }

        /// <summary>
        /// Returns the offline folders outside the mount point. Forward slashes are turned into
        /// backslashes so they match the Windows-style Path values. For example, mountPoint
        /// "/Projects" becomes "\Projects", and a folder at "\Other\B" is returned while
        /// "\Projects\A" is not. The prefix test is case-sensitive.
        /// </summary>
        public List<OfflineFolderData> SearchForInaccesableOfflineFolders(IReadOnlyCollection<OfflineFolderData> offlineFolders, string mountPoint)
        {
            var windowsMountPoint = mountPoint.Replace("/", "\\");
            return offlineFolders.Where(o => !o.Path.StartsWith(windowsMountPoint)).ToList();
        }

        /// <summary>
        /// Compares each RemotePath with the mount point as given, without converting slashes.
        /// Folders whose remote path lies outside it are returned.
        /// </summary>
        public List<ConnectedFolderData> SearchForInaccessibleConnectedFolders(
            IReadOnlyCollection<ConnectedFolderData> connectedFolders,
            string mountPoint)
        {
            return connectedFolders.Where(o => !o.RemotePath.StartsWith(mountPoint)).ToList();
        }

        /// <summary>
        /// All paths go out in a single remove command, each tagged with the given drive id.
        /// </summary>
        public void UnsubscribeFolders(string driveId, List<OfflineFolderData> offlineFolders)
        {
            var folders = offlineFolders.Select(o => new OfflineFolder()
            {
                DriveId = driveId,
                Path = o.Path
            }).ToList();

            _mRemoveOfflineFoldersCommand.Execute(new OfflineFoldersParametersDTO(folders));
        }

        /// <summary>
        /// Issues one disconnect command per folder, using its local and remote paths.
        /// </summary>
        public void DisconnectFolders(string driveId, List<ConnectedFolderData> connectedFolders)
        {
            connectedFolders.ForEach((o) =>
            {
                _mDisconnectConnectedFolderCommand.Execute(driveId, o.LocalPath, o.RemotePath);
            });
        }

        /// <summary>
        /// Disables smart cache only for a SmartCacheConnected drive that is not disconnecting.
        /// Otherwise it returns DriveDisableSmartCacheError. The start, the abort and the
        /// completion are each logged as SCDA events with the username and domain.
        /// </summary>
        public async Task<Result> DisableSmartCache(DisableSmartCacheParametersDTO parameters)
        {
            var drive = parameters.Drive;
            if (drive.ConnectionState == DriveConnectionState.SmartCacheConnected && drive.DriveStatus != DriveStatus.Disconnecting)
            {
                LogEventHelper.LogEvent("SCDA", "disablement_initiated", null, new JObject(
                    new JProperty("username", drive.Username),
                    new JProperty("actualCysavikDomain", drive.ActualCysavikDomain)));

                var shouldDisableSCDA = await _mWidgetMessageFacade.ShowMessageBox<
                    DisableSmartCacheWidgetMessageBoxViewModel,
                    ScdaResult?
                >(new DisableSmartCacheWidgetMessageBoxViewModel(drive.Domain));

                // A dialog closed without a result, or an explicit "no", cancels.
                if (shouldDisableSCDA == null || shouldDisableSCDA is { WidgetMessageResult: false })
                {
                    LogEventHelper.LogEvent("SCDA", "disablement_aborted", null, new JObject(
                        new JProperty("username", drive.Username),
                        new JProperty("actualCysavikDomain", drive.ActualCysavikDomain)));
                    return Result.Fail(new UserCanceledOperationError());
                }
                await ShowLockedFilesDialogIfNeeded(drive);
                // The null-conditional makes a null command result count as not failed, so the
                // method goes on to log completion. The dialog's ShouldReenable choice is passed
                // to the command.
                bool? DisableSCDAFailed = (await _mDisableSCDACommand.Execute(drive.Username, drive.ActualCysavikDomain, shouldDisableSCDA.ShouldReenable))?.IsFailed;

                if (DisableSCDAFailed is true)
                {
                    return Result.Fail(new DriveDisableSmartCacheError());
                }

                // The ShouldReenable choice is logged as "checked" or "unchecked".
                string checkboxStatus = shouldDisableSCDA.ShouldReenable ? "checked" : "unchecked";
                LogEventHelper.LogEvent("SCDA", "disablement_completed", null, new JObject(
                    new JProperty("username", drive.Username),
                    new JProperty("actualCysavikDomain", drive.ActualCysavikDomain),
                    new JProperty("checkbox_status", checkboxStatus)));
                return Result.Ok();
            }

            return Result.Fail(new DriveDisableSmartCacheError());
        }

        /// <summary>
        /// Enables smart cache only for a Mounted drive. Otherwise it returns
        /// DriveEnableSmartCacheError. Unlike DisableSmartCache, only an explicit false from the
        /// dialog cancels, so a null dialog result continues.
        /// </summary>
        public async Task<Result> EnableSmartCache(EnableSmartCacheParametersDTO parameters)
        {
            var drive = parameters.Drive;

            if (drive.DriveStatus == DriveStatus.Mounted)
            {
                var shouldEnableSmartCache = await _mWidgetMessageFacade.ShowMessageBox<
                    EnableSmartCacheWidgetMessageBoxViewModel,
                    ScdaResult?
                >(new EnableSmartCacheWidgetMessageBoxViewModel(drive.Domain, drive.UnderStickyFallback));

                if (shouldEnableSmartCache is { WidgetMessageResult: false })
                {
                    return Result.Fail(new UserCanceledOperationError());
                }

                // The null-conditional yields null when the application or its UI facade is not
                // available, and the configuration overlay is then skipped.
                var overlayHandlerVM = App.TheApp?.ApplicationLevelUIFacade;
                var cacheConfig = await _mGetCacheConfigurationWELNOVELQuery.Get(drive.Username, drive.ActualCysavikDomain);
                // Configuration is required only when the query succeeds and reports no cache. A
                // failed query counts as not required, and enabling goes ahead.
                bool cacheConfigurationRequired = cacheConfig.IsSuccess && !cacheConfig.Value.CachePresent;
                bool cacheConfigured = false;
                if (cacheConfigurationRequired && overlayHandlerVM != null)
                {
                    await overlayHandlerVM.ShowApplicationLevelUI();
                    cacheConfigured = await overlayHandlerVM.ApplicationLevelUIViewModel.OverlayHandlerViewModel.ShowABCCacheConfigurationOverlay(drive.Username, drive.ActualCysavikDomain);
                }

                // The result stays null when configuration was required but not completed, for
                // example when the overlay returned false or was unavailable. In that case the
                // enable command is skipped and the null check below still returns Ok.
                Result result = null;
                if (!cacheConfigurationRequired || cacheConfigured)
                {
                    await ShowLockedFilesDialogIfNeeded(drive);
                    result = await _mEnableSCDACommand.Execute(drive.Username, drive.ActualCysavikDomain);
                }

                if (result?.IsFailed is true)
                {
                    return Result.Fail(new DriveEnableSmartCacheError());
                }

                return Result.Ok();
            }

            return Result.Fail(new DriveEnableSmartCacheError());
        }

        /// <summary>
        /// Returns the dialog's answer directly without doing anything else.
        /// </summary>
        public async Task<bool> ShowClearCacheConfirmation()
        {
            return await _mWidgetMessageFacade.ShowMessageBox<
                ClearABCCacheWidgetMessageBoxViewModel,
                bool
            >(new ClearABCCacheWidgetMessageBoxViewModel());
        }

        /// <summary>
        /// Delegates to ManualLockGrouping, which gets the lock query and a callback that logs a
        /// warning for each drive whose lookup fails. Only the dictionary part of the returned
        /// tuple is used. Callers match its keys against DriveId.
        /// </summary>
        private async Task<Dictionary<string, List<ManuallyLockedFile>>> ResolveGroupLocks(List<Drive> groupDrives)
        {
            var (locks, _) = await ManualLockGrouping.ResolveLocksByOwner(
                groupDrives,
                _mGetManuallyLockedFilesQuery,
                (queryDrive, error) => _mLogger.Warn($"Failed to get manual locks for drive {queryDrive.DriveId}: {error}"));
            return locks;
        }

        /// <summary>
        /// Shows one overlay with the manually locked files of every mounted connected drive. Every
        /// exit returns true, including offline mode, a null drive list, no locks and a missing UI
        /// facade. In those cases no overlay is shown.
        /// </summary>
        public async Task<bool> ShowLockedFilesDialogForAllDrivesIfNeeded()
        {
            if (_mAppModeChecker.IsOffline()) return true;

            var connectedDrives = await _mGetConnectedDrivesWELNOVELQuery.Get();
            if (connectedDrives == null) return true;

            var mountedConnectedDrives = connectedDrives.Where(d => d.Mounted).ToList();
            // ToDictionary requires DriveId to be unique among the mounted drives, because a
            // repeated key throws.
            var driveById = mountedConnectedDrives.ToDictionary(d => d.DriveId);

            var allDriveData = new List<(string driveId, string letter, string mountPoint, List<ManuallyLockedFile> files)>();

            // Anonymous-type keys compare by value, so drives that share domain and username form
            // one group with one lock lookup. For example, drives A and B for user u plus C for
            // user v give two lookups.
            var groups = mountedConnectedDrives.GroupBy(d => new { d.ActualCysavikDomain, d.Username });
            foreach (var group in groups)
            {
                var groupLocks = await ResolveGroupLocks(group.ToList());
                foreach (var driveLocks in groupLocks)
                {
                    // Keeps only entries that have at least one file and whose key is one of the
                    // mounted drives.
                    if (driveLocks.Value.Count > 0 && driveById.TryGetValue(driveLocks.Key, out var driveInfo))
                    {
                        allDriveData.Add((driveInfo.DriveId, driveInfo.Letter, driveInfo.MountPoint, driveLocks.Value));
                    }
                }
            }

            if (!allDriveData.Any()) return true;

            var aluiFacadeAll = App.TheApp?.ApplicationLevelUIFacade;
            if (aluiFacadeAll == null) return true;

            await aluiFacadeAll.ShowApplicationLevelUI();
            await aluiFacadeAll.ApplicationLevelUIViewModel.OverlayHandlerViewModel
                .ShowLockedFilesOnDisconnectOverlayForAllDrives(
                    mountedConnectedDrives,
                    allDriveData,
                    _mGetManuallyLockedFilesQuery,
                    _mUnlockFileCommand);

            return true;
        }

        /// <summary>
        /// Looks up locks across mounted drives of the same domain and user, and shows the
        /// single-drive overlay only when the filter leaves files for this drive. Callers await it
        /// before disconnecting, removing or changing the cache.
        /// </summary>
        private async Task ShowLockedFilesDialogIfNeeded(Drive drive)
        {
            if (_mAppModeChecker.IsOffline()) return;

            var connectedDrives = await _mGetConnectedDrivesWELNOVELQuery.Get();
            var groupDrives = (connectedDrives ?? new List<Drive>())
                .Where(d => d.Mounted && d.ActualCysavikDomain == drive.ActualCysavikDomain && d.Username == drive.Username)
                .ToList();

            // The target drive is added when the query did not return it as mounted, so its own
            // locks are still resolved and filtered.
            if (!groupDrives.Any(d => d.DriveId == drive.DriveId))
            {
                groupDrives.Add(drive);
            }

            var allLocks = await ResolveGroupLocks(groupDrives);
            // ManualLockGrouping decides which of the group's locked files belong in this drive's
            // prompt. An empty result skips the overlay.
            var files = ManualLockGrouping.FilterForSingleDrivePrompt(drive, groupDrives, allLocks);
            if (files.Count == 0) return;

            var aluiFacade = App.TheApp?.ApplicationLevelUIFacade;
            if (aluiFacade == null) return;

            await aluiFacade.ShowApplicationLevelUI();
            await aluiFacade.ApplicationLevelUIViewModel.OverlayHandlerViewModel
                .ShowLockedFilesOnDisconnectOverlay(
                    groupDrives, drive.DriveId, drive.Letter, drive.MountPoint, files,
                    _mGetManuallyLockedFilesQuery, _mUnlockFileCommand);
        }
    }
}
