/*
 * Backs a tab that lists files under manual lock on mounted drives and can unlock them all at
 * once. Opening the tab subscribes to pipe events and loads the list, and closing it unsubscribes.
 * A change in locked files or connected drives triggers a full reload on the UI dispatcher, while
 * a single-lock-removed event deletes matching rows in place. A reload queries mounted drives,
 * resolves locks per owning drive, keeps the previous rows for drives that were not refreshed, and
 * then replaces the collection on the dispatcher. Two atomic flags merge overlapping reloads.
 */
using Common;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.AdvancedView.Errors;
using WelraVik.application.AdvancedView.Queries;
using WelraVik.application.Utils;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.SystemDiagnosticsUtils;
using WelraVik.Utils;
using WelraVik.ViewModel;
using FluentResults;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace WelraVik.application.ApplicationLevelUI.ViewModels.Pages.UploadPageTabs
{
    public class ManuallyLockedFilesTabViewModel : ObservableObject
    {
        /// <summary>
        /// Bound list, changed in this class only inside dispatcher callbacks.
        /// </summary>
        public ObservableCollection<ManuallyLockedFileItemVM> LockedFiles { get; } =
            new ObservableCollection<ManuallyLockedFileItemVM>();

        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly IGetManuallyLockedFilesQuery _mGetManuallyLockedFilesWELNOVELQuery;
        private readonly IUnlockFileCommand _mUnlockFileWELNOVELCommand;
        private readonly Logger _mLogger = LogHelper.GetLogger(nameof(ManuallyLockedFilesTabViewModel));

        /// <summary>
        /// Set while a reload runs; a reload requested in the meantime sets _mPendingRefresh and
        /// returns instead of running concurrently.
        /// </summary>
        private readonly AtomicBoolean _mIsUpdating = new AtomicBoolean(false);
        private readonly AtomicBoolean _mPendingRefresh = new AtomicBoolean(false);
        /// <summary>
        /// Keeps handlers from being attached twice when the tab is opened repeatedly, and from
        /// being detached twice.
        /// </summary>
        private readonly AtomicBoolean _mEventsSubscribed = new AtomicBoolean(false);

        private bool _mLockedFilesPresent;

        public bool LockedFilesPresent
        {
            get => _mLockedFilesPresent;
            // Raises the change notification on every set, even when the value is unchanged.
            set
            {
                _mLockedFilesPresent = value;
                OnPropertyChanged(nameof(LockedFilesPresent));
            }
        }

        private readonly string _mAboutFileLockingUrl = "https://helpdesk.example/hc/en-us/articles/30362145660301-Manual-File-Locking-in-Desktop-App-Core";

        private ICommand _mAboutFileLockingCommand;

        public ICommand AboutFileLockingCommand
        {
            // Created on first read and cached; it can always execute.
            get => (_mAboutFileLockingCommand == null) ? (_mAboutFileLockingCommand = new RelayCommand(
                (o) => true,
                ExecuteAboutFileLockingCommand)) : _mAboutFileLockingCommand;
        }

        private ICommand _mUnlockAllCommand;

        public ICommand UnlockAllCommand
        {
            // CanExecute reads LockedFiles each time it is queried, so the command is available
            // only while at least one row exists.
            get => (_mUnlockAllCommand == null) ? (_mUnlockAllCommand = new RelayCommand(
                               (o) => LockedFiles.Count > 0,
                               ExecuteUnlockAllCommand)) : _mUnlockAllCommand;
        }
        
        public ManuallyLockedFilesTabViewModel(
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
            IGetManuallyLockedFilesQuery getManuallyLockedFilesWELNOVELQuery,
            IUnlockFileCommand unlockFileWELNOVELCommand)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
            _mGetManuallyLockedFilesWELNOVELQuery = getManuallyLockedFilesWELNOVELQuery;
            _mUnlockFileWELNOVELCommand = unlockFileWELNOVELCommand;
        }

        public void OnOpenTab()
        {
            // Subscribing before the first load means a change arriving during that load requests
            // a follow-up refresh instead of being lost.
            SubscribeEvents();
            UpdateLockedFilesList();
        }

        public void OnCloseTab()
        {
            UnsubscribeEvents();
        }

        public void SubscribeEvents()
        {
            // Handlers are attached only when the flag switches from false to true.
            if (_mEventsSubscribed.FalseToTrue())
            {
                PipeEventManager.ManuallyLockedFilesChangedEvent += OnManuallyLockedFilesChanged;
                PipeEventManager.ABCManuallyLockedFileRemovedEvent += OnABCManuallyLockedFileRemoved;
                PipeEventManager.ConnectedDrivesChangedEvent += OnConnectedDrivesChanged;
            }
        }

        public void UnsubscribeEvents()
        {
            // Handlers are detached only when the flag switches from true to false.
            if (_mEventsSubscribed.TrueToFalse())
            {
                PipeEventManager.ManuallyLockedFilesChangedEvent -= OnManuallyLockedFilesChanged;
                PipeEventManager.ABCManuallyLockedFileRemovedEvent -= OnABCManuallyLockedFileRemoved;
                PipeEventManager.ConnectedDrivesChangedEvent -= OnConnectedDrivesChanged;
            }
        }

        private void OnManuallyLockedFilesChanged(string parameters)
        {
            // The payload is ignored; any change reloads the whole list, started on the UI
            // dispatcher.
            Application.Current?.Dispatcher?.InvokeAsync(async () => await UpdateLockedFilesList());
        }

        private void OnABCManuallyLockedFileRemoved(string parameters)
        {
            // A payload that cannot be deserialized is ignored.
            if (!JsonUtils.TryDeserializeJson<ECDEventParameter<ABCManuallyLockedFileRemovedEventData>>(parameters, out var parameter))
            {
                return;
            }

            var data = parameter?.Data;
            // Without a cloud path no row can match, so nothing is removed.
            if (string.IsNullOrEmpty(data?.CloudPath))
            {
                return;
            }

            Application.Current?.Dispatcher?.Invoke(() =>
            {
                // A row matches only when remote path, domain and user name all equal the event's
                // values, ignoring case, so "/Docs/A.txt" matches "/docs/a.txt" for the same
                // account; ToList materializes the matches before the collection is modified.
                var stale = LockedFiles.Where(f =>
                    string.Equals(f.RemotePath, data.CloudPath, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(f.ActualCysavikDomain, data.ActualCysavikDomain, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(f.Username, data.Username, StringComparison.OrdinalIgnoreCase)).ToList();
                foreach (var f in stale)
                {
                    LockedFiles.Remove(f);
                }
                LockedFilesPresent = LockedFiles.Any();
            });
        }

        private void OnConnectedDrivesChanged(string parameters)
        {
            Application.Current?.Dispatcher?.InvokeAsync(async () => await UpdateLockedFilesList());
        }

        public async Task UpdateLockedFilesList()
        {
            // If a reload is already running, the request is recorded and the running reload
            // starts another one when it finishes.
            if (!_mIsUpdating.FalseToTrue())
            {
                _mPendingRefresh.Value = true;
                return;
            }
            // Cleared before the work starts, so only requests arriving during this run cause a
            // rerun.
            _mPendingRefresh.Value = false;

            try
            {
                // Only mounted drives count; rows for drives that are not in this snapshot are
                // dropped.
                var drives = (await _mGetConnectedDrivesWELNOVELQuery.Get())
                    .Where(d => d.Mounted)
                    .ToList();

                // Current rows grouped by drive, used to keep rows for drives whose locks were not
                // refreshed.
                var existingByDrive = LockedFiles
                    .GroupBy(f => f.DriveId)
                    .ToDictionary(g => g.Key, g => g.ToList());

                var drivesSnapshotIds = new HashSet<string>(drives.Select(d => d.DriveId));
                // Duplicate drive ids make ToDictionary throw, which the catch below logs, leaving
                // the displayed list unchanged.
                var drivesById = drives.ToDictionary(d => d.DriveId);

                var lockedFiles = new List<ManuallyLockedFileItemVM>();

                // refreshedOwnerIds holds the drives whose locks were resolved; drives whose query
                // failed are logged through the callback.
                var (locksByOwner, refreshedOwnerIds) = await ManualLockGrouping.ResolveLocksByOwner(
                    drives,
                    _mGetManuallyLockedFilesWELNOVELQuery,
                    onQueryFailed: (queryDrive, error) =>
                        _mLogger.Warn($"Failed to get locked files for drive {queryDrive.DriveId}: {error}"));

                foreach (var kvp in locksByOwner)
                {
                    // Locks reported for a drive missing from the mounted snapshot are skipped.
                    if (!drivesById.TryGetValue(kvp.Key, out var owner))
                    {
                        continue;
                    }

                    // Each lock becomes a new row carrying its owner drive's identity, with the
                    // path shown without the mount point and the expiration converted from Unix
                    // seconds to local time.
                    lockedFiles.AddRange(kvp.Value.Select(file => new ManuallyLockedFileItemVM(_mUnlockFileWELNOVELCommand)
                    {
                        DriveId = owner.DriveId,
                        ActualCysavikDomain = owner.ActualCysavikDomain,
                        Username = owner.Username,
                        RemotePath = file.Path,
                        FileName = FileSystemUtils.GetPathWithoutMountPoint(owner.Letter, owner.MountPoint, file.Path),
                        DriveLetter = owner.Letter,
                        LockExpirationTime = DateTimeOffset.FromUnixTimeSeconds(file.LockExpirationTime).LocalDateTime
                    }));
                }

                foreach (var kvp in existingByDrive)
                {
                    // With drives A and B mounted and only A refreshed, A's rows are rebuilt and
                    // B's previous rows are kept as they were.
                    if (drivesSnapshotIds.Contains(kvp.Key) && !refreshedOwnerIds.Contains(kvp.Key))
                    {
                        lockedFiles.AddRange(kvp.Value);
                    }
                }

                // The collection is replaced wholesale, so rows for refreshed drives are new
                // instances.
                Application.Current?.Dispatcher?.Invoke(() =>
                {
                    LockedFiles.Clear();
                    foreach (var file in lockedFiles)
                    {
                        LockedFiles.Add(file);
                    }
                    LockedFilesPresent = LockedFiles.Any();
                });
            }
            catch (Exception e)
            {
                // On any failure the displayed list stays as it was.
                _mLogger.Warn(e, "Error updating locked files list");
            }
            finally
            {
                // The flag is released before the pending check so that the follow-up reload can
                // acquire it.
                _mIsUpdating.Value = false;
                if (_mPendingRefresh.TrueToFalse())
                {
                    UpdateLockedFilesList();
                }
            }
        }

        private void ExecuteAboutFileLockingCommand(object obj)
        {
            // Opens the help page by starting a process with the stored address.
            new StartProcessSystemDiagnostics().StartProcess(_mAboutFileLockingUrl);
        }

        private async void ExecuteUnlockAllCommand(object obj)
        {
            int failCount = 0;
            int forbiddenFailCount = 0;
            bool hadOfflineError = false;

            // Works on a copy so that replacing LockedFiles during the awaits below does not
            // disturb the loop.
            var lockedFiles = LockedFiles.ToList();
            var groupedByDrive = lockedFiles.GroupBy(f => f.DriveId);
            foreach (var group in groupedByDrive)
            {
                var paths = group.Select(f => f.RemotePath).ToList();
                // One unlock call per drive, carrying all of that drive's paths.
                var result = await _mUnlockFileWELNOVELCommand.Execute(group.Key, paths);

                if (result == null || result.IsFailed)
                {
                    // Paths of a drive that failed as offline are not added to failCount, and the
                    // offline message takes priority over all others.
                    if (IsOfflineResult(result))
                    {
                        hadOfflineError = true;
                    }
                    else
                    {
                        failCount += paths.Count;
                    }
                }
                else
                {
                    // Results are matched to paths by position, and a path with no result at its
                    // index counts as failed; for example, 3 paths with 2 results, the second
                    // failed, gives 2 failures.
                    failCount += paths.Where((p, i) => i >= result.Value.Count || !result.Value[i].Success).Count();
                    // Counts only results that are present, so a path missing its result is never
                    // treated as forbidden.
                    forbiddenFailCount += result.Value.Count(r => !r.Success && r.Forbidden);
                }
            }

            // With 2 failures both forbidden, the permission message is shown; with only one of
            // them forbidden, the formatted message reporting 2 failures is shown.
            if (hadOfflineError)
            {
                WidgetMessages.ShowWidgetErrorMessage(Properties.Resources.ALUIUnlockFileOffline_Text);
            }
            else if (failCount > 0 && forbiddenFailCount == failCount)
            {
                WidgetMessages.ShowWidgetErrorMessage(Properties.Resources.ALUIUnlockFilePermissionDenied_Text);
            }
            else if (failCount > 0)
            {
                var message = failCount == 1
                    ? Properties.Resources.ALUIUnlockFileFailed_Text
                    : string.Format(Properties.Resources.ALUIUnlockFilesFailed_Text, failCount);
                WidgetMessages.ShowWidgetErrorMessage(message);
            }
        }

        /// <summary>
        /// A null result counts as not offline; otherwise the result is offline when any of its
        /// errors is a ManualLockError flagged as offline.
        /// </summary>
        internal static bool IsOfflineResult(Result<List<UnlockPathResult>> result)
        {
            if (result == null)
            {
                return false;
            }
            return result.Errors.OfType<ManualLockError>().Any(e => e.IsOfflineError);
        }
    }
}
