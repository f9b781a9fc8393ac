/*
 * Shows a popup when a pipe event reports that a drive in the ABC mode hit an unsupported feature,
 * and switches that drive to Classic if the user accepts. Two static PipeEventManager events drive
 * the flow: the unsupported-feature event parses its JSON and opens at most one dialog per domain
 * and user id, and the connected-drives event closes any open dialog whose drive has gone or is no
 * longer SmartCacheConnected. _mOpenDialogs is shared by both paths and by Dispose, which
 * unsubscribes and closes whatever is still open. Accepting a dialog brings up the
 * application-level UI and asks the drive facade to disable the smart cache for the matching
 * drive.
 */
using Common;
using WelraVik.application.ApplicationLevelUI;
using WelraVik.application.ApplicationLevelUI.ViewModels;
using WelraVik.application.Common.Errors;
using WelraVik.application.Drives;
using WelraVik.application.Drives.DTOs;
using Common.Dialog;
using WelraVik.IPC;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.Properties;
using WelraVik.Utils;
using FluentResults;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.IPC.Queries;

namespace WelraVik.application.AbcUnsupportedFeature
{
    public class ABCUnsupportedFeatureService : IABCUnsupportedFeatureService, IDisposable
    {
        private readonly IDialogService _mDialogService;
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesQuery;
        private readonly IDriveFacade _mDriveFacade;
        private readonly IApplicationLevelUIFacade _mApplicationLevelUIFacade;
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;
        private readonly Dispatcher _mDispatcher;
        /// <summary>
        /// Holds one view model per open dialog, keyed by an event-data object carrying the domain
        /// and user id. Entries are added on the dispatcher before a dialog is shown and removed
        /// when it returns, when its drive changes state, or on dispose.
        /// </summary>
        private readonly ConcurrentDictionary<ABCUnsupportedFeatureEventData, AbcUnsupportedFeatureDialogViewModel> _mOpenDialogs = new ConcurrentDictionary<ABCUnsupportedFeatureEventData, AbcUnsupportedFeatureDialogViewModel>();
        private static readonly Logger _mLogger = LogHelper.GetLogger("ABCUnsupportedFeatureService");
        private bool _disposed = false;

        public ABCUnsupportedFeatureService(
            IDialogService dialogService,
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesQuery,
            IDriveFacade driveFacade,
            IApplicationLevelUIFacade applicationLevelUIFacade,
            Dispatcher dispatcher,
            IShowActionMessageCommand showActionMessageCommand)
        {
            _mDialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _mGetConnectedDrivesQuery = getConnectedDrivesQuery ?? throw new ArgumentNullException(nameof(getConnectedDrivesQuery));
            _mDriveFacade = driveFacade ?? throw new ArgumentNullException(nameof(driveFacade));
            _mApplicationLevelUIFacade = applicationLevelUIFacade ?? throw new ArgumentNullException(nameof(applicationLevelUIFacade));
            _mDispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException(nameof(showActionMessageCommand));

            // Subscribe to the ECD event
            PipeEventManager.ABCUnsupportedFeatureEvent += HandleAbcUnsupportedFeatureEvent;
            PipeEventManager.ConnectedDrivesChangedEvent += OnConnectedDrivesChangedEvent;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // Unsubscribe from events
                PipeEventManager.ABCUnsupportedFeatureEvent -= HandleAbcUnsupportedFeatureEvent;
                PipeEventManager.ConnectedDrivesChangedEvent -= OnConnectedDrivesChangedEvent;

                // Close all open dialogs
                foreach (var kvp in _mOpenDialogs)
                {
                    try
                    {
                        kvp.Value?.RequestClose(false);
                    }
                    catch (Exception ex)
                    {
                        _mLogger.Error($"Error closing dialog during disposal: {ex}");
                    }
                }
                _mOpenDialogs.Clear();
            }

            _disposed = true;
        }

        /// <summary>
        /// Runs as async void because it is an event handler, so every exception is caught and
        /// logged here; nothing can reach the raiser.
        /// </summary>
        public async void HandleAbcUnsupportedFeatureEvent(string parameters)
        {
            try
            {
                if (!JsonUtils.TryDeserializeJson<ECDEventParameter<ABCUnsupportedFeatureEventData>>(parameters, out var request))
                {
                    return;
                }

                // Events with no data, an empty domain or a user id of 0 or below (for example -1)
                // are dropped without a popup.
                if (request?.Data == null || string.IsNullOrEmpty(request.Data.DomainName) || request.Data.UserId <= 0)
                {
                    return;
                }

                // Show the popup
                await ShowAbcUnsupportedFeaturePopup(request.Data.DomainName, request.Data.UserId);
            }
            catch (Exception ex)
            {
                _mLogger.Error($"Error handling ABC unsupported feature event: {ex}");
            }
        }

        private async Task ShowAbcUnsupportedFeaturePopup(string domainName, long userId)
        {
            try
            {
                var driveKey = new ABCUnsupportedFeatureEventData { DomainName = domainName, UserId = userId };
                
                // Quick check before going to the dispatcher; the TryAdd below is what actually
                // stops two events for the same key from both opening a dialog.
                if (_mOpenDialogs.ContainsKey(driveKey))
                {
                    return;
                }

                // Dispatcher.InvokeAsync with an async lambda completes once the lambda hands back
                // its task, so this await ends when the dialog is shown, not when it closes.
                // Failures after that point are not caught by the surrounding try.
                await _mDispatcher.InvokeAsync(async () =>
                {
                    var dialogViewModel = new AbcUnsupportedFeatureDialogViewModel(domainName);
                    if (!_mOpenDialogs.TryAdd(driveKey, dialogViewModel))
                    {
                        return;
                    }

                    var dialogResult = await _mDialogService.ShowNoBlockingDialog(dialogViewModel);
                    // The entry is removed as soon as the dialog returns, so a later event for the
                    // same drive can open a new popup.
                    _mOpenDialogs.TryRemove(driveKey, out _);
                    // Only an explicit true result triggers the switch; false or null, including
                    // the false sent by a programmatic close, leaves the drive as it is.
                    if (dialogResult == true)
                    {
                        await SwitchToClassicByUserIdDomainAsync(domainName, userId);
                    }
                });
            }
            catch (Exception ex)
            {
                _mLogger.Error($"Error showing ABC unsupported feature popup: {ex}");
            }
        }

        private async Task SwitchToClassicByUserIdDomainAsync(string domainName, long userId)
        {
            try
            {
                // Get the drive by domain+userId
                var connectedDrives = await _mGetConnectedDrivesQuery.Get();
                // The drive is looked up again at the moment of the switch. The domain is matched
                // ignoring case, so "Example.com" matches "example.com", while the user id must be
                // equal.
                var drive = connectedDrives.FirstOrDefault(d => 
                    string.Equals(d.Domain, domainName, StringComparison.OrdinalIgnoreCase) && 
                    d.UserID == userId);
                
                if (drive == null)
                {
                    return;
                }
                
                // Switch to classic mode
                await _mApplicationLevelUIFacade.ShowApplicationLevelUI();
                var result = await _mDriveFacade.DisableSmartCache(new DisableSmartCacheParametersDTO(drive));
                // The cast yields null when the result is not a ResultBase, and "== true" then
                // treats it as not failed.
                if ((result as ResultBase)?.IsFailed == true)
                {
                    // An offline drive gets a warning message for the user; every failure is
                    // logged as well.
                    if (result.HasError<DriveIsNotConnectedError>())
                    {
                        _mShowActionMessageCommand.Show(Resources.RemoveDriveAppIsInOfflineModeError_Text, ActionMessageType.Warning);
                    }
                    _mLogger.Error($"Failed to convert drive from ABC to Classic, {result}");
                }
            }
            catch (Exception ex)
            {
                _mLogger.Error($"Error switching to Classic mode: {ex}");
            }
        }
        private void OnConnectedDrivesChangedEvent(string parameters)
        {
            // The returned task is not awaited; CheckAndCloseDialogIfDriveSwitchedToClassic
            // catches and logs its own exceptions.
            CheckAndCloseDialogIfDriveSwitchedToClassic();
        }

        private async Task CheckAndCloseDialogIfDriveSwitchedToClassic()
        {
            try
            {
                // Returns early so the drives query runs only while at least one dialog is open.
                if (_mOpenDialogs.IsEmpty)
                {
                    return;
                }

                var connectedDrives = await _mGetConnectedDrivesQuery.Get();
                var dialogsToClose = new List<ABCUnsupportedFeatureEventData>();

                foreach (var dialogEntry in _mOpenDialogs)
                {
                    var driveKey = dialogEntry.Key;
                    
                    var drive = connectedDrives.FirstOrDefault(d => 
                        string.Equals(d.Domain, driveKey.DomainName, StringComparison.OrdinalIgnoreCase) && 
                        d.UserID == driveKey.UserId);
                    
                    // A dialog is closed when its drive is no longer connected or is in any state
                    // other than SmartCacheConnected, for example after it was switched to Classic
                    // elsewhere.
                    if (drive == null || drive.ConnectionState != DriveConnectionState.SmartCacheConnected)
                    {
                        dialogsToClose.Add(driveKey);
                    }
                }

                // Close dialogs for drives that are no longer in ABC mode
                if (dialogsToClose.Count > 0)
                {
                    // Keys are collected first and then removed and closed on the dispatcher.
                    // TryRemove skips any dialog that already returned and removed itself in the
                    // meantime.
                    await _mDispatcher.InvokeAsync(() =>
                    {
                        foreach (var driveKey in dialogsToClose)
                        {
                            if (_mOpenDialogs.TryRemove(driveKey, out var dialogViewModel))
                            {
                                // Close the dialog with a false result (user didn't choose to switch)
                                dialogViewModel.RequestClose(false);
                            }
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                _mLogger.Error($"Error checking drive state for dialog closure: {ex}");
            }
        }

    }
}
