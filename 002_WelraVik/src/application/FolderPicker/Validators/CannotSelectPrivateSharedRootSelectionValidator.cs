/*
 * Rejects selecting a folder that is itself a private or shared root. The path is checked as seen
 * through the drive's mount point when the injected query returns one, and as given otherwise.
 */
using WelraVik.application.Common.DTOs;
using WelraVik.application.FolderPicker.Errors;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.Utils;
using FluentResults;
using System.IO;

namespace WelraVik.application.FolderPicker.Validators
{
    public class CannotSelectPrivateSharedRootSelectionValidator : IFolderSelectionValidator
    {
        private readonly IGetDriveMountingPointQuery _mGetDriveMountingPointQuery;

        public CannotSelectPrivateSharedRootSelectionValidator(IGetDriveMountingPointQuery getDriveMountingPointQuery)
        {
            _mGetDriveMountingPointQuery = getDriveMountingPointQuery;
        }

        public Result CanSelectFolder(DirectoryDTO directory)
        {
            var mountingPoint = _mGetDriveMountingPointQuery.Get(directory.FullName);
            // Swaps the path root for the mount point. With root D:\ (length 3), D:\Docs keeps
            // Docs and is combined onto the mounting point, while a null or empty mounting point
            // leaves the path unchanged.
            var mountedPath = string.IsNullOrEmpty(mountingPoint) ? directory.FullName : Path.Combine(mountingPoint, directory.FullName.Substring(Path.GetPathRoot(directory.FullName).Length));

            if (FileSystemUtils.IsPathDirectlyPrivateRoot(mountedPath) || FileSystemUtils.IsPathDirectlySharedRoot(mountedPath))
            {
                return Result.Fail(new CannotSelectPrivateSharedFolderError());
            }
            else
            {
                return Result.Ok();
            }
        }
    }
}
