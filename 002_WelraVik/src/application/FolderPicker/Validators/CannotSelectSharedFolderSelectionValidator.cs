/*
 * Rejects folders that lie in the shared root, unless their drive reports folders connected in
 * shared. The two drive queries decide which path is tested: the drive's mount point if it has
 * one, otherwise the folder's own full path.
 */
using WelraVik.application.Common.DTOs;
using WelraVik.application.FolderPicker.Errors;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.Utils;

using FluentResults;

using IGetDriveConnectedFoldersInSharedQuery = WelraVik.application.FolderPicker.Queries.IGetDriveConnectedFoldersInSharedQuery;

namespace WelraVik.application.FolderPicker.Validators
{
    public class CannotSelectSharedFolderSelectionValidator : IFolderSelectionValidator
    {
        private readonly IGetDriveConnectedFoldersInSharedQuery _mGetDriveConnectedFoldersInSharedQuery;
        private readonly IGetDriveMountingPointQuery _mGetDriveMountingPointQuery;

        public CannotSelectSharedFolderSelectionValidator(
            IGetDriveConnectedFoldersInSharedQuery getDriveConnectedFoldersInSharedQuery,
            IGetDriveMountingPointQuery getDriveMountingPointQuery)
        {
            _mGetDriveConnectedFoldersInSharedQuery = getDriveConnectedFoldersInSharedQuery;
            _mGetDriveMountingPointQuery = getDriveMountingPointQuery;
        }

        /// <summary>
        /// Both queries may fetch the drive list, so one call can block twice on the IPC round
        /// trip.
        /// </summary>
        public Result CanSelectFolder(DirectoryDTO directory)
        {
            // When the drive reports connected shared folders, validation passes at once and the
            // mount point query is never made.
            if (!_mGetDriveConnectedFoldersInSharedQuery.Get(directory.FullName))
            {
                var mountingPoint = _mGetDriveMountingPointQuery.Get(directory.FullName);
                // A non-empty mount point takes priority. For example, a null mount point for
                // "D:\Work" means "D:\Work" itself is tested for being in the shared root.
                if (FileSystemUtils.IsPathInSharedRoot(string.IsNullOrEmpty(mountingPoint) ? directory.FullName : mountingPoint))
                {
                    return Result.Fail(new CannotSelectSharedFolderError());
                }
            }

            return Result.Ok();
        }
    }
}
