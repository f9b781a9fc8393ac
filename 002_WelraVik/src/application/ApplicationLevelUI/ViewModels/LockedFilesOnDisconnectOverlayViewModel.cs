/*
 * Builds one row per manually locked file from per-drive data, looking up each drive to attach its
 * domain and username. While the dialog is idle, pipe events either rebuild the list through
 * RefreshFiles or drop matching rows. In both cases the dialog closes when no rows are left. The
 * primary command unlocks rows drive by drive and collects the failed ones, then either closes or
 * keeps only the failed rows and switches to the error state.
 */
using System;
using System.Collections.Generic;
using Common;
using System.Windows.Input;
using Common.Dialog;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.AdvancedView.Queries;
using FluentResults;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.Properties;
using WelraVik.Utils;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Drive = WelraVik.IPC.Models.Drive;
using static WelraVik.IPC.PipeEventManager;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    /// <summary>
    /// Overlay listing manually locked files before drives disconnect. It moves Idle →
    /// Unlocking → PartialFailure, or closes. It subscribes to pipe events in the constructor and
    /// unsubscribes only in Close, so every exit path must go through Close.
    /// </summary>
    public class LockedFilesOnDisconnectOverlayViewModel : ObservableObject, IOverlayViewModel
    {
        /// <summary>
        /// Raised only from Close, and always with a true result.
        /// </summary>
        public event EventHandler<DialogCloseRequestedEventArgs>? CloseRequested;

        private readonly List<Drive> _mDrives;
        /// <summary>
        /// When set, RefreshFiles rebuilds only this drive's rows instead of regrouping all drives.
        /// </summary>
        private readonly string? _mScopeDriveId;
        private readonly IGetManuallyLockedFilesQuery _mGetLockedFilesQuery;
        private readonly IUnlockFileCommand _mUnlockCommand;
        private LockedFilesDialogState _state;
        private ICommand? _unlockOrContinueCommand;
        private ICommand? _keepLockedCommand;

        public LockedFilesDialogState State
        {
            get => _state;
            // Raises every property derived from the state and asks WPF to recheck CanExecute.
            // Without that, both buttons would keep their old enabled state after a state change.
            private set
            {
                _state = value;
                OnPropertyChanged(nameof(State));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(Subtitle));
                OnPropertyChanged(nameof(PrimaryActionText));
                OnPropertyChanged(nameof(IsFilesListEnabled));
                OnPropertyChanged(nameof(IsUnlocking));
                OnPropertyChanged(nameof(IsKeepLockedSecondaryVisible));
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public bool IsFilesListEnabled => _state != LockedFilesDialogState.Unlocking;

        public bool IsUnlocking => _state == LockedFilesDialogState.Unlocking;

        /// <summary>
        /// In PartialFailure the primary button itself means keep locked and continue, so the
        /// secondary one is hidden.
        /// </summary>
        public bool IsKeepLockedSecondaryVisible => _state != LockedFilesDialogState.PartialFailure;

        public string Title
        {
            get
            {
                // For example, 3 failed rows give FailTitle_Plural formatted with 3, while exactly
                // 1 gives the singular text.
                if (_state == LockedFilesDialogState.PartialFailure)
                {
                    return Files.Count == 1
                        ? Resources.LockedFilesOnDisconnect_FailTitle_Singular
                        : string.Format(Resources.LockedFilesOnDisconnect_FailTitle_Plural, Files.Count);
                }

                return Files.Count == 1
                    ? Resources.LockedFilesOnDisconnect_Title_Singular
                    : string.Format(Resources.LockedFilesOnDisconnect_Title_Plural, Files.Count);
            }
        }

        public string Subtitle
        {
            get
            {
                if (_state == LockedFilesDialogState.PartialFailure)
                {
                    return string.Format(Resources.LockedFilesOnDisconnect_FailSubtitle, Files.Count);
                }

                return Resources.LockedFilesOnDisconnect_Subtitle;
            }
        }

        public string PrimaryActionText
        {
            get
            {
                if (_state == LockedFilesDialogState.PartialFailure)
                {
                    return Resources.LockedFilesOnDisconnect_KeepLockedAndContinue;
                }

                return Files.Count == 1
                    ? Resources.LockedFilesOnDisconnect_UnlockFile
                    : Resources.LockedFilesOnDisconnect_UnlockAll;
            }
        }

        /// <summary>
        /// Enabled in Idle (unlock) and PartialFailure (continue), and disabled while
        /// Unlocking, so a second click cannot start a parallel unlock pass.
        /// </summary>
        public ICommand UnlockOrContinueCommand => _unlockOrContinueCommand ??= new RelayCommand(_ => _state is
            LockedFilesDialogState.Idle or LockedFilesDialogState.PartialFailure, ExecuteUnlockOrContinueCommand);

        /// <summary>
        /// Closes without unlocking anything; disabled while Unlocking so the dialog cannot close
        /// mid-pass.
        /// </summary>
        public ICommand KeepLockedCommand => _keepLockedCommand ??= new RelayCommand(_ => _state != LockedFilesDialogState.Unlocking,
            _ => Close());

        /// <summary>
        /// The list is always changed in place (Clear/Add/Remove) so the view stays bound to the
        /// same collection instance.
        /// </summary>
        public ObservableCollection<LockedFileRowVM> Files { get; } = new();

        public LockedFilesOnDisconnectOverlayViewModel(
            List<Drive> drives,
            List<(string DriveId, string DriveLetter, string MountPoint, List<ManuallyLockedFile> Files)> driveData,
            IGetManuallyLockedFilesQuery getLockedFilesQuery,
            IUnlockFileCommand unlockCommand,
            string? scopeDriveId = null)
        {
            _mDrives = drives;
            _mScopeDriveId = scopeDriveId;
            _mGetLockedFilesQuery = getLockedFilesQuery;
            _mUnlockCommand = unlockCommand;

            // ToDictionary throws on duplicate DriveId values. A driveId missing from drives
            // leaves drive null, so its rows are still added, with a null domain and username.
            var driveById = drives.ToDictionary(d => d.DriveId);
            foreach (var (driveId, driveLetter, mountPoint, files) in driveData)
            {
                driveById.TryGetValue(driveId, out var drive);
                foreach (var file in files)
                {
                    Files.Add(CreateRowVm(driveId, driveLetter, mountPoint, drive?.ActualCysavikDomain, drive?.Username, file));
                }
            }

            PipeEventManager.ManuallyLockedFilesChangedEvent += OnLockedFilesChanged;
            PipeEventManager.ABCManuallyLockedFileRemovedEvent += OnABCManuallyLockedFileRemoved;
        }

        /// <summary>
        /// The parameters are not read: any change triggers a full refresh of the list.
        /// </summary>
        private void OnLockedFilesChanged(string parameters)
        {
            // Only apply live updates during the selection phase; once the user has
            // committed to unlocking or is viewing errors, list state is locked.
            if (_state != LockedFilesDialogState.Idle)
            {
                return;
            }

            // Fire-and-forget on the UI dispatcher.
            Application.Current?.Dispatcher?.InvokeAsync(async () => await RefreshFiles());
        }

        private void OnABCManuallyLockedFileRemoved(string parameters)
        {
            if (_state != LockedFilesDialogState.Idle)
            {
                return;
            }

            // Unparseable payloads and payloads without a CloudPath are ignored.
            if (!JsonUtils.TryDeserializeJson<ECDEventParameter<ABCManuallyLockedFileRemovedEventData>>(parameters, out var payload))
            {
                return;
            }

            var data = payload?.Data;
            if (string.IsNullOrEmpty(data?.CloudPath))
            {
                return;
            }

            Application.Current?.Dispatcher?.Invoke(() =>
            {
                // A row matches only when path, domain and username are all equal, ignoring case;
                // string.Equals treats two nulls as equal. Matches are copied to a list first so
                // the collection is not modified while it is being enumerated.
                var removedFiles = Files
                    .Where(f => string.Equals(f.RemotePath, data.CloudPath, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(f.ActualCysavikDomain, data.ActualCysavikDomain, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(f.Username, data.Username, StringComparison.OrdinalIgnoreCase))
                    .ToList();

                foreach (var removedFile in removedFiles)
                {
                    Files.Remove(removedFile);
                }

                // The row count changed, so the texts that depend on the count are raised again.
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(Subtitle));
                OnPropertyChanged(nameof(PrimaryActionText));

                // Closing also unsubscribes, so an emptied dialog stops reacting to pipe events.
                if (!Files.Any())
                {
                    Close();
                }
            });
        }

        /// <summary>
        /// Re-queries locks for all drives, then builds a new row list off the UI thread and swaps
        /// it into Files on the dispatcher. If no drive refreshed, the current list stays
        /// unchanged.
        /// </summary>
        private async Task RefreshFiles()
        {
            // Groups are keyed by drive id, and refreshedDriveIds holds the drives whose query
            // succeeded.
            var (groups, refreshedDriveIds) = await ManualLockGrouping.ResolveLocksByOwner(_mDrives, _mGetLockedFilesQuery);
            if (refreshedDriveIds.Count == 0)
            {
                return;
            }

            var updatedFiles = new List<LockedFileRowVM>();

            if (_mScopeDriveId is not null)
            {
                // Scoped dialog: only refresh if our drive was refreshed.
                if (!refreshedDriveIds.Contains(_mScopeDriveId))
                {
                    return;
                }

                // If the scope drive is no longer in _mDrives, updatedFiles stays empty, so the
                // list is cleared below and the dialog closes.
                var drive = _mDrives.FirstOrDefault(d => d.DriveId == _mScopeDriveId);
                if (drive is not null)
                {
                    foreach (var file in ManualLockGrouping.FilterForSingleDrivePrompt(drive, _mDrives, groups))
                    {
                        updatedFiles.Add(CreateRowVm(drive.DriveId, drive.Letter, drive.MountPoint,
                            drive.ActualCysavikDomain, drive.Username, file));
                    }
                }
            }
            else
            {
                // Combined dialog: regrouped locks may have moved between drives, so
                // rebuild the list from the regroup result. Locks for drives that
                // failed to refresh are preserved as-is.
                var driveById = _mDrives.ToDictionary(d => d.DriveId);
                foreach (var group in groups)
                {
                    // Groups for drives that are not in _mDrives are dropped.
                    if (!driveById.TryGetValue(group.Key, out var drive))
                    {
                        continue;
                    }
                    foreach (var file in group.Value)
                    {
                        updatedFiles.Add(CreateRowVm(drive.DriveId, drive.Letter, drive.MountPoint,
                            drive.ActualCysavikDomain, drive.Username, file));
                    }
                }

                // Kept rows are the existing row objects, so any thumbnail they already loaded is
                // kept as well.
                var preserved = Files.Where(row => !refreshedDriveIds.Contains(row.DriveId)).ToList();
                updatedFiles.AddRange(preserved);
            }

            Application.Current?.Dispatcher?.Invoke(() =>
            {
                // The state is checked again because the user may have started unlocking during
                // the await. A late refresh must not replace the list then.
                if (_state != LockedFilesDialogState.Idle)
                {
                    return;
                }

                Files.Clear();
                foreach (var vm in updatedFiles)
                {
                    Files.Add(vm);
                }
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(Subtitle));
                OnPropertyChanged(nameof(PrimaryActionText));

                if (!Files.Any())
                {
                    Close();
                }
            });
        }

        /// <summary>
        /// async void, so per-drive exceptions are caught inside the loop. Rows are unlocked one
        /// drive at a time, in the order of the first row seen for each drive.
        /// </summary>
        private async void ExecuteUnlockOrContinueCommand(object? obj)
        {
            if (_state == LockedFilesDialogState.PartialFailure)
            {
                // "Keep locked and continue" path: dialog has been showing error state.
                // Stop listening and close.
                Close();
                return;
            }

            // Set before any await: this disables both commands and makes both pipe handlers
            // ignore events during the pass.
            State = LockedFilesDialogState.Unlocking;

            // Failed keys are later resolved against this snapshot, not against Files.
            var snapshot = Files.ToList();
            // The key is (DriveId, RemotePath), so two rows with the same path on the same drive
            // succeed or fail together.
            var failedKeys = new HashSet<(string DriveId, string RemotePath)>();

            foreach (var group in snapshot.GroupBy(r => r.DriveId))
            {
                var groupList = group.ToList();
                var remotePaths = groupList.Select(r => r.RemotePath).ToList();
                try
                {
                    // One call per drive, with that drive's remote paths in row order.
                    var result = await _mUnlockCommand.Execute(group.Key, remotePaths);
                    if (result == null || result.IsFailed)
                    {
                        AddFailedRows(groupList, failedKeys);
                        continue;
                    }
                    // Results are matched by position. For example, 3 paths with results [ok,
                    // fail] mark the second row failed and also the third, which has no entry.
                    for (int i = 0; i < groupList.Count; i++)
                    {
                        if (i >= result.Value.Count || !result.Value[i].Success)
                        {
                            failedKeys.Add((groupList[i].DriveId, groupList[i].RemotePath));
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.GetLogger(nameof(LockedFilesOnDisconnectOverlayViewModel)).Error(ex);
                    AddFailedRows(groupList, failedKeys);
                }
            }

            // Everything unlocked, so the dialog closes without showing an error state.
            if (failedKeys.Count == 0)
            {
                Close();
                return;
            }

            Application.Current?.Dispatcher?.Invoke(() =>
            {
                // Only show files that failed to unlock in the error state, so the user
                // can see them, while successfully unlocked files are dismissed.
                var failedFiles = snapshot.Where(r => failedKeys.Contains((r.DriveId, r.RemotePath))).ToList();
                Files.Clear();
                foreach (var vm in failedFiles)
                {
                    Files.Add(vm);
                }
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(Subtitle));
                OnPropertyChanged(nameof(PrimaryActionText));
            });

            // This switch re-enables the primary command, which in this state now closes the
            // dialog.
            State = LockedFilesDialogState.PartialFailure;
        }

        /// <summary>
        /// Used when a whole drive call fails or throws: every row of that drive counts as failed.
        /// </summary>
        private static void AddFailedRows(IEnumerable<LockedFileRowVM> rows, HashSet<(string DriveId, string RemotePath)> failedKeys)
        {
            foreach (var r in rows)
            {
                failedKeys.Add((r.DriveId, r.RemotePath));
            }
        }

        /// <summary>
        /// Unsubscribes before raising CloseRequested so no later pipe event reaches a closed
        /// dialog. Removing a handler that is not subscribed does nothing, so repeated calls do not
        /// throw.
        /// </summary>
        private void Close()
        {
            PipeEventManager.ManuallyLockedFilesChangedEvent -= OnLockedFilesChanged;
            PipeEventManager.ABCManuallyLockedFileRemovedEvent -= OnABCManuallyLockedFileRemoved;
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true));
        }

        /// <summary>
        /// The local path is derived from the drive letter, the mount point and the cloud path. The
        /// cloud path itself is kept as RemotePath for unlocking and for matching removal events.
        /// </summary>
        private static LockedFileRowVM CreateRowVm(string driveId, string driveLetter, string mountPoint,
            string? actualCysavikDomain, string? username, ManuallyLockedFile file)
        {
            return new LockedFileRowVM(
                FileSystemUtils.GetPathWithoutMountPoint(driveLetter, mountPoint, file.Path),
                file.Path,
                file.LockExpirationTime,
                driveId,
                actualCysavikDomain,
                username);
        }
    }
}
