/*
 * Chooses the name for a folder about to be connected under a selected drive path. Compose fails
 * when the drive is not connected, then asks IFolderExistsChecker whether the name is taken. If it
 * is taken, the user is asked on the dispatcher to merge, keep both or cancel: merge keeps the
 * name, keep both builds a "(Connected)" variant, and cancel fails. If it is free and the path
 * lies inside a shared root but is not that root, the user's permission on the selected folder is
 * checked first. Each failure from a dependency is returned unchanged as the result.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Dialog;
using WelraVik.application.Common.Errors;
using WelraVik.application.ConnectedFolders.DTOs;
using WelraVik.application.ConnectedFolders.Errors;
using WelraVik.application.ConnectedFolders.ViewModels.MergeDialog;
using WelraVik.application.FolderPicker.Validators;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Properties;
using WelraVik.Utils;
using FluentResults;
using Common;
using WelraVik.application.Common.DTOs;

namespace WelraVik.application.ConnectedFolders.Services
{
    public class FolderNameComposer : IFolderNameComposer
    {
        private readonly IGetChildFoldersPermissionsWELNOVELQuery _mGetChildFoldersPermissionsWELNOVELQuery;
        private readonly IGetConnectedFoldersWELNOVELQuery _mGetConnectedFoldersWELNOVELQuery;
        private readonly IDispatcher _mDispatcher;
        private readonly IDialogService _mDialogService;
        private readonly IFolderExistsChecker _mFolderExistsChecker;
        /// <summary>
        /// Built here rather than injected, so it cannot be replaced from outside.
        /// </summary>
        private readonly CannotSelectFolderInsufficientPermissionsSelectionValidator
            _mCannotSelectFolderInsufficientPermissionsSelectionValidator;

        public FolderNameComposer(IGetChildFoldersPermissionsWELNOVELQuery getChildFoldersPermissionsWELNOVELQuery, IGetConnectedFoldersWELNOVELQuery getConnectedFoldersWELNOVELQuery, 
            IDispatcher dispatcher, IDialogService dialogService, IFolderExistsChecker folderExistsChecker)
        {
            _mGetChildFoldersPermissionsWELNOVELQuery = getChildFoldersPermissionsWELNOVELQuery ?? throw new System.ArgumentNullException(nameof(getChildFoldersPermissionsWELNOVELQuery));
            _mGetConnectedFoldersWELNOVELQuery = getConnectedFoldersWELNOVELQuery ?? throw new System.ArgumentNullException(nameof(getConnectedFoldersWELNOVELQuery));
            _mDispatcher = dispatcher ?? throw new System.ArgumentNullException(nameof(dispatcher));
            _mDialogService = dialogService ?? throw new System.ArgumentNullException(nameof(dialogService));
            _mFolderExistsChecker = folderExistsChecker ?? throw new System.ArgumentNullException(nameof(folderExistsChecker));

            _mCannotSelectFolderInsufficientPermissionsSelectionValidator = new CannotSelectFolderInsufficientPermissionsSelectionValidator();
        }

        public async Task<Result<string>> Compose(FolderNameComposerParametersDTO parameters)
        {
            // Both NotConnected and SmartCacheDisconnected are treated as unusable.
            if (parameters.Drive.ConnectionState == DriveConnectionState.NotConnected || parameters.Drive.ConnectionState == DriveConnectionState.SmartCacheDisconnected)
            {
                return Result.Fail(new DriveIsNotConnectedError(parameters.Drive.DriveId));
            }

            // The existence check uses the drive-letter path; the cloud path is only used later to
            // compare against existing connected folders.
            var expectedConnectedFolderPath = Path.Combine(parameters.SelectedCysavikDrivePath, parameters.FolderName);

            var folderExistsResult = await _mFolderExistsChecker.Exists(expectedConnectedFolderPath);
            if (folderExistsResult.IsFailed)
            {
                return folderExistsResult.ToResult();
            }

            if (folderExistsResult.Value)
            {
                var askUserResult = await AskUserToKeepBothFolders(parameters);
                if (askUserResult.IsFailed)
                {
                    return askUserResult.ToResult();
                }

                var userKeepBothFoldersDecision = askUserResult.Value;
                if (!userKeepBothFoldersDecision.HasValue)
                {
                    return Result.Fail(new UserMadeNoChoiceError());
                }

                // True means keep both, so a new name is built; false (merge) falls through and
                // keeps the original name.
                if (userKeepBothFoldersDecision.Value)
                {
                    return await CreateNotDuplicatedFolderName(parameters);
                }
            }
            else
            {
                var pathToCheckIfHasPermissions = parameters.SelectedCysavikDrivePath; 
                // The path is remapped under the mount point only when the drive has one.
                if (!string.IsNullOrEmpty(parameters.Drive.MountPoint))
                {
                    pathToCheckIfHasPermissions = FileSystemUtils.GetPathWithMountPoint(parameters.Drive.Letter, parameters.Drive.MountPoint, PathUtils.GetPathWithoutDrive(pathToCheckIfHasPermissions));
                }

                // Permissions are checked only below a shared root; the root itself and paths
                // outside shared roots skip the check.
                if (FileSystemUtils.IsPathInSharedRoot(pathToCheckIfHasPermissions) && !FileSystemUtils.IsPathDirectlySharedRoot(pathToCheckIfHasPermissions))
                {
                    // The parent is queried so that the selected folder appears as one of its
                    // children.
                    var pathToCheckPermissions = Directory.GetParent(pathToCheckIfHasPermissions).FullName;

                    // Starts at MOD; the query receives this DTO, and only the first entry of its
                    // result is validated.
                    var currentCysavikFolderDto = new DirectoryDTO(Path.GetFileName(parameters.SelectedCysavikDrivePath), parameters.SelectedCysavikDrivePath, FolderPermission.MOD);

                    var getFolderPermissionsResult = await _mGetChildFoldersPermissionsWELNOVELQuery.Get(parameters.Drive.DriveId, PathUtils.GetPathWithoutDrive(pathToCheckPermissions),
                        new []
                        {
                            currentCysavikFolderDto
                        });

                    if (getFolderPermissionsResult.IsFailed)
                    {
                        return getFolderPermissionsResult.ToResult();
                    }

                    var selectionValidationResult = _mCannotSelectFolderInsufficientPermissionsSelectionValidator.CanSelectFolder(getFolderPermissionsResult.Value[0]);
                    if (selectionValidationResult.IsFailed)
                    {
                        return selectionValidationResult; 
                    }
                }
            }

            return Result.Ok(parameters.FolderName);
        }

        /// <summary>
        /// Returns the inverted dialog result. The dialogs return true for Merge, false for Keep
        /// both and null for Cancel, so this method returns false, true or null. Example: clicking
        /// Keep both closes with false, and this returns true.
        /// </summary>
        private async Task<Result<bool?>> AskUserToKeepBothFolders(FolderNameComposerParametersDTO parameters)
        {
            bool? keepBothFoldersResult = null;

            var existingConnectedFoldersResult = await _mGetConnectedFoldersWELNOVELQuery.Get(parameters.Drive.DriveId, false);
            if (existingConnectedFoldersResult.IsFailed)
            {
                return existingConnectedFoldersResult.ToResult();
            }

            // Exact, case-sensitive string comparison of each connected folder's RemotePath
            // against the precomputed cloud path.
            var activeRemoteConnectedFolderExists = existingConnectedFoldersResult.Value.Any(connectedFolder => connectedFolder.RemotePath == parameters.SelectedCloudFullPath);
            if (activeRemoteConnectedFolderExists)
            {
                // This dialog passes canMerge false, so Merge is disabled and only keep-both or
                // cancel can come back.
                keepBothFoldersResult =
                    _mDispatcher.Invoke(() => _mDialogService.ShowDialog<KeepBothConnectedFolderDialogViewModel>(
                        new KeepBothConnectedFolderDialogViewModel(parameters.FolderName)));
            }
            else
            {
                keepBothFoldersResult =
                    _mDispatcher.Invoke(() => _mDialogService.ShowDialog<MergeOrKeepBothConnectedFolderDialogViewModel>(
                        new MergeOrKeepBothConnectedFolderDialogViewModel(parameters.FolderName)));
            }

            return Result.Ok(keepBothFoldersResult == null ? (bool?)null : !keepBothFoldersResult.Value);
        }

        /// <summary>
        /// Tries "Name (Connected)", then "Name (Connected 1)", "Name (Connected 2)" and so on
        /// until the checker reports the name is free. For example, if "Docs (Connected)" and "Docs
        /// (Connected 1)" exist, it returns "Docs (Connected 2)". The loop has no upper bound, and
        /// any checker failure ends it.
        /// </summary>
        private async Task<Result<string>> CreateNotDuplicatedFolderName(FolderNameComposerParametersDTO parameters)
        {
            var adaptedRemoteDirName = parameters.FolderName + " (Connected)";
            var remoteFullDir = Path.Combine(parameters.SelectedCysavikDrivePath, adaptedRemoteDirName);

            var folderExistsResult = await _mFolderExistsChecker.Exists(remoteFullDir);
            if (folderExistsResult.IsFailed)
            {
                return folderExistsResult.ToResult();
            }

            // Pre-incremented below, so the first numbered attempt is 1.
            var index = 0;
            while (folderExistsResult.Value)
            {
                adaptedRemoteDirName = $"{parameters.FolderName} (Connected {++index})";
                remoteFullDir = Path.Combine(parameters.SelectedCysavikDrivePath, adaptedRemoteDirName);

                folderExistsResult = await _mFolderExistsChecker.Exists(remoteFullDir);
                if (folderExistsResult.IsFailed)
                {
                    return folderExistsResult.ToResult();
                }
            }

            return Result.Ok(adaptedRemoteDirName);
        }
    }
}
