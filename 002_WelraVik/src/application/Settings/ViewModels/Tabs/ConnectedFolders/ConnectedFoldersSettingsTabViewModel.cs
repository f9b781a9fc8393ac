/*
 * Backs the connected folders settings tab. It loads the folder list, keeps track of which folders
 * the user has selected, disconnects the selected ones and shows a warning when any of them fail.
 * Opening the tab runs Initialize, which logs the click, loads the folders through the query and
 * then subscribes to the pipe's change event. Each change event reloads the list after that.
 * Selection survives a reload because the hash codes of selected folders are kept in a set and
 * applied again to the new list. Closing the tab unsubscribes, so changes made while it is closed
 * don't trigger reloads.
 */
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.ConnectedFolders;
using WelraVik.application.ConnectedFolders.DTOs;
using WelraVik.application.ConnectedFolders.EventLogger;
using WelraVik.application.Notifications.Model;
using WelraVik.application.Settings.Queries;
using WelraVik.IPC;
using WelraVik.Properties;
using WelraVik.Utils;
using FluentResults;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders
{
    public class ConnectedFoldersSettingsTabViewModel
        : ConnectedFoldersSettingsTabViewModelBase, IAsyncInitialization
    {
        private readonly IConnectedFolderFacade _mConnectedFolderFacade;
        private readonly IGetConnectedFoldersQuery _mGetConnectedFoldersQuery;
        private readonly IConnectedFoldersEventLogger _mConnectedFoldersEventLogger;
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;
        /// <summary>
        /// Holds the hash codes of the selected folders. Folders are matched by GetHashCode, so
        /// restoring a selection depends on how the folder view models compute their hashes.
        /// </summary>
        private readonly HashSet<int> _mSelectedFoldersHashes;
        private readonly Logger _mLogger;
        private IReadOnlyCollection<ConnectedFolderViewModelBase> _mFolders;
        private readonly string _mLearnMoreUri
            = @"https://helpdesk.vendor.example/hc/en-us/articles/360026687112-Connected-Folders-on-the-Desktop-App";

        public ConnectedFoldersSettingsTabViewModel(IConnectedFolderFacade connectedFolderFacade,
                                                    IGetConnectedFoldersQuery getConnectedFoldersQuery,
                                                    IConnectedFoldersEventLogger connectedFoldersEventLogger,
                                                    IShowActionMessageCommand showActionMessageCommand)
        {
            _mConnectedFolderFacade = connectedFolderFacade ??
                throw new ArgumentNullException(nameof(connectedFolderFacade));
            _mGetConnectedFoldersQuery = getConnectedFoldersQuery ??
                throw new ArgumentNullException(nameof(getConnectedFoldersQuery));
            _mConnectedFoldersEventLogger = connectedFoldersEventLogger ??
                throw new ArgumentNullException(nameof(connectedFoldersEventLogger));
            _mShowActionMessageCommand = showActionMessageCommand ??
                throw new ArgumentNullException(nameof(showActionMessageCommand));
            _mSelectedFoldersHashes = new HashSet<int>();
            // Starting with an empty list lets Folders, IsAllSelected and the commands work before
            // the first load has finished.
            _mFolders = new List<ConnectedFolderViewModel>();
            // The command can run only while at least one folder is selected. Its async lambda
            // returns to the caller before the disconnects finish.
            DisconnectSelectedCommand = new RelayCommand(_ => Folders.Any(folder => folder.IsSelected),
                                                         async _ => await DisconnectSelectedFolders());
            LearnMoreCommand = new RelayCommand(_ => true, ExecuteLearnMoreCommand);
            _mLogger = LogHelper.GetLogger(nameof(ConnectedFoldersSettingsTabViewModel));
        }

        public override int Index => 2;
        public override string AutomationId => "ConnectedFoldersTabToggleButton";
        public override NotificationTabs NotificationTab => NotificationTabs.ConnectedFolders;

        public override bool IsAllSelected
        {
            // True when every folder is either selected or managed by the organisation, and at
            // least one is selected. For example, with A selected, B managed and C unselected, the
            // result is false; selecting C makes it true. An empty list gives false.
            get => Folders.All(folder => folder.IsSelected || folder.IsManagedByOrganisation)
                    && Folders.Any(folder => folder.IsSelected);
            set
            {
                if (value)
                {
                    SelectAllFolders();
                }
                else
                {
                    DeselectAllFolders();
                }

                // The change is raised after the loop because the computed value can differ from
                // the one set. For example, setting true when every folder is managed selects
                // nothing, so the getter still returns false.
                OnPropertyChanged(nameof(IsAllSelected));
            }
        }

        public override bool NoFoldersConnected => !Folders.Any();

        public override IReadOnlyCollection<ConnectedFolderViewModelBase> Folders
        {
            get => _mFolders;
            set
            {
                _mFolders = value;
                OnPropertyChanged(nameof(Folders));
                OnPropertyChanged(nameof(IsAllSelected));
                OnPropertyChanged(nameof(NoFoldersConnected));
            }
        }

        /// <summary>
        /// Each read calls Initialize again, so every read starts a fresh load and a fresh
        /// subscription; nothing is cached.
        /// </summary>
        public Task Initialization => Initialize();

        private async Task Initialize()
        {
            // The order matters: log, then load, and subscribe only once the load is done, so
            // change events can't start a reload before the first load completes.
            _mConnectedFoldersEventLogger.LogConnectedFoldersTabClickedEvent();
            await GetFolders();
            SubscribeEvents();
        }

        private async Task GetFolders()
        {
            Folders = await _mGetConnectedFoldersQuery.Get();

            // Handlers are attached to every newly loaded folder; the previous list is replaced
            // along with the handlers attached to it.
            foreach (var folder in Folders)
            {
                folder.PropertyChanged += (sender, eventArgs) =>
                    OnFolderIsSelectedChanged(sender, eventArgs.PropertyName);
            }

            // This runs after the handlers are attached, so each restored IsSelected change also
            // goes through OnFolderIsSelectedChanged.
            SelectFoldersThatWasSelectedPreviously();
        }

        /// <summary>
        /// Selects each new folder whose hash is in the set, then shrinks the set to the hashes it
        /// found, which drops folders that are gone. For example, a set of {10, 20} and a new list
        /// with hashes 10 and 30 selects folder 10 and leaves the set as {10}.
        /// </summary>
        private void SelectFoldersThatWasSelectedPreviously()
        {
            var removedHashes = new List<int>();

            foreach (var folder in Folders)
            {
                var hashCode = folder.GetHashCode();
                if (!_mSelectedFoldersHashes.Contains(hashCode))
                {
                    continue;
                }
                removedHashes.Add(hashCode);
                folder.IsSelected = true;
            }

            _mSelectedFoldersHashes.IntersectWith(removedHashes);

            OnPropertyChanged(nameof(IsAllSelected));
        }

        /// <summary>
        /// Disconnects the selected folders one at a time, awaiting each. A failure doesn't stop
        /// the rest. Each failure is logged, and then one warning is shown. For example, if 3 are
        /// selected and 2 fail, there are two log entries and one warning with the count 2. Nothing
        /// here reloads Folders afterwards; the subscribed change event is this class's only path
        /// that does.
        /// </summary>
        private async Task DisconnectSelectedFolders()
        {
            _mConnectedFoldersEventLogger.LogConnectedFoldersClickedDisconnectedSelectedFolderEvent();
            var results = new List<Result>();

            // Folders is read once here, so a reload during an await doesn't change which
            // collection this loop goes through.
            foreach (var folder in Folders.Where(folder => folder.IsSelected))
            {
                results.Add(await _mConnectedFolderFacade.Disconnect(
                    new DisconnectParametersDTO(folder.DriveId, folder.DesktopPath, folder.RemotePath)
                ));
            }

            var failedResults = results.Where(result => result.IsFailed).ToList();

            if (!failedResults.Any())
            {
                return;
            }

            foreach (var failedResult in failedResults)
            {
                _mLogger.Error( $"Failed to disconnect folder. Errors: " +
                    string.Join(" ", failedResult.Errors.Select(error => error.Message))
                );
            }

            // A single failure shows the offline message; two or more show the message that
            // includes the number of failures.
            if (failedResults.Count == 1)
            {
                _mShowActionMessageCommand.Show(Resources.ConnectedFolderYouAreOffline_Message,
                                                ActionMessageType.Warning);
            }
            else
            {
                _mShowActionMessageCommand.Show(string.Format(
                    Resources.ConnectedFoldersFailedToDisconnectMultipleFolders_Message,
                    failedResults.Count),
                    ActionMessageType.Warning);
            }
        }

        private void ExecuteLearnMoreCommand(object obj)
        {
            ProcessUtils.StartBrowserProcess(_mLearnMoreUri);
        }

        /// <summary>
        /// Folders managed by the organisation are skipped, so their selection state never changes
        /// here.
        /// </summary>
        private void SelectAllFolders()
        {
            foreach (var folder in Folders)
            {
                if (folder.IsManagedByOrganisation)
                {
                    continue;
                }
                folder.IsSelected = true;
            }
        }

        private void DeselectAllFolders()
        {
            foreach (var folder in Folders)
            {
                if (folder.IsManagedByOrganisation)
                {
                    continue;
                }
                folder.IsSelected = false;
            }
        }

        /// <summary>
        /// Only IsSelected changes coming from ConnectedFolderViewModel instances update the hash
        /// set; other senders and other properties are ignored.
        /// </summary>
        private void OnFolderIsSelectedChanged(object sender, string propertyName)
        {
            if (propertyName != nameof(ConnectedFolderViewModel.IsSelected) ||
                !(sender is ConnectedFolderViewModel folder))
            {
                return;
            }

            if (folder.IsSelected)
            {
                _mSelectedFoldersHashes.Add(folder.GetHashCode());
            }
            else
            {
                _mSelectedFoldersHashes.Remove(folder.GetHashCode());
            }

            OnPropertyChanged(nameof(IsAllSelected));
        }

        /// <summary>
        /// This tab never stops the user from switching away.
        /// </summary>
        public override Task<bool> CanNavigateAway()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Unsubscribing here undoes the subscription made at the end of Initialize.
        /// </summary>
        public override Task OnTabClosed()
        {
            UnsubscribeEvents();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Every opening reloads the folders and subscribes again through a new Initialize run.
        /// </summary>
        public override Task OnTabOpened()
        {
            return Initialization;
        }

        public void SubscribeEvents()
        {
            PipeEventManager.ConnectedFolderChanged += PipeEventManager_ConnectedFolderChanged;
        }

        /// <summary>
        /// Reloads the whole folder list and reapplies the remembered selection.
        /// </summary>
        private async void PipeEventManager_ConnectedFolderChanged(string parameters)
        {
            await GetFolders();
        }

        public void UnsubscribeEvents()
        {
            PipeEventManager.ConnectedFolderChanged -= PipeEventManager_ConnectedFolderChanged;
        }
    }
}
