/*
 * Bundles a new folder's name, the path selected on the drive and the Drive itself, and
 * precomputes SelectedCloudFullPath from them; empty names and a null drive are rejected.
 */
using System;
using System.IO;
using WelraVik.IPC.Models;
using WelraVik.Utils;

namespace WelraVik.application.ConnectedFolders.DTOs
{
    public class FolderNameComposerParametersDTO
    {
        public FolderNameComposerParametersDTO(string folderName, string selectedCysavikDrivePath, Drive drive)
        {
            if (string.IsNullOrEmpty(folderName))
            {
                throw new ArgumentException("'folderName' cannot be null or empty.", nameof(folderName));
            }

            if (string.IsNullOrEmpty(selectedCysavikDrivePath))
            {
                throw new ArgumentException("'selectedCysavikDrivePath' cannot be null or empty.", nameof(selectedCysavikDrivePath));
            }

            FolderName = folderName;
            SelectedCysavikDrivePath = selectedCysavikDrivePath;
            // The null check comes before the drive is dereferenced on the next line.
            Drive = drive ?? throw new ArgumentNullException(nameof(drive));
            // Strips the drive part from the selected path and places the rest under the drive's
            // letter and mount point. It then appends the folder name and converts the result with
            // ConvertToCloudPath. Unlike the two composers, this calls GetPathWithMountPoint even
            // when MountPoint is empty.
            var directoryWithMountPoint = FileSystemUtils.GetPathWithMountPoint(drive.Letter, drive.MountPoint, PathUtils.GetPathWithoutDrive(selectedCysavikDrivePath));
            SelectedCloudFullPath = PathUtils.ConvertToCloudPath(Path.Combine(directoryWithMountPoint, folderName));
        }

        public string FolderName { get; }
        public string SelectedCysavikDrivePath { get; }
        public string SelectedCloudFullPath { get; }
        public Drive Drive { get; }
    }
}
