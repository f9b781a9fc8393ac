/*
 * Lists offline folders as view models, only for drives whose status is Mounted. For each such
 * drive it awaits the drive's offline folders in turn. It then builds parameters carrying the
 * drive's id and label, the folder's full path, and a path derived from the drive letter and mount
 * point. A drive whose query fails is logged and skipped, so the rest still appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using FluentResults;
using JetBrains.Annotations;
using NLog;
using Drive = WelraVik.IPC.Models.Drive;
using DriveStatus = WelraVik.IPC.Models.DriveStatus;
using SyncFolderStatus = WelraVik.IPC.Models.SyncFolderStatus;
using WelraVik.application.Settings.ViewModels.Tabs.OfflineFolders;
using WelraVik.application.Settings.Factories;
namespace WelraVik.application.Settings.Queries
{
    public interface IGetOfflineFoldersQuery
    {
        Task<IReadOnlyCollection<OfflineFolderViewModelBase>> Get();
    }

    /// <summary>
    /// Being internal, the type is reachable from other assemblies only through the
    /// IGetOfflineFoldersQuery interface.
    /// </summary>
    internal class GetOfflineFoldersQuery : IGetOfflineFoldersQuery
    {
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly IGetOfflineFoldersWELNOVELQuery _mGetOfflineFoldersWELNOVELQuery;
        private readonly IFactory<OfflineFolderViewModel, OfflineFolderViewModelCreationParameters> _mOfflineFolderViewModelFactory;

        private readonly Logger _mLogger;

        public GetOfflineFoldersQuery(
            IGetOfflineFoldersWELNOVELQuery getOfflineFoldersWELNOVELQuery,
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
            IFactory<OfflineFolderViewModel, OfflineFolderViewModelCreationParameters> offlineFolderViewModelFactory)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
            _mGetOfflineFoldersWELNOVELQuery = getOfflineFoldersWELNOVELQuery;
            _mOfflineFolderViewModelFactory = offlineFolderViewModelFactory;

            // The logger is named after GetConnectedFoldersQuery, so failures here are logged
            // under that name and not under this class.
            _mLogger = LogHelper.GetLogger(nameof(GetConnectedFoldersQuery));
        }


        /// <summary>
        /// The order follows the drives and then their folders, and an empty list comes back when
        /// no drive is mounted.
        /// </summary>
        public async Task<IReadOnlyCollection<OfflineFolderViewModelBase>> Get()
        {
            var connectedDrives = await _mGetConnectedDrivesWELNOVELQuery.Get();

            var offlineFolders = new List<OfflineFolderViewModelBase>();
            foreach (var connectedDrive in connectedDrives)
            {
                // Drives in any other status contribute nothing, and no query is sent for them.
                if (connectedDrive.DriveStatus == DriveStatus.Mounted)
                {
                    var offlineFoldersResult = await _mGetOfflineFoldersWELNOVELQuery.Get(connectedDrive.DriveId, true);
                    if (offlineFoldersResult.IsFailed)
                    {
                        // Messages are joined with ", "; for errors "A" and "B" the log reads "A,
                        // B".
                        _mLogger.Error($"Failed to obtain offline folders with errors: {string.Join(", ", offlineFoldersResult.Errors.Select(error => error.Message))}");
                        // Skips to the next drive; folders already collected from earlier drives
                        // are kept.
                        continue;
                    }

                    // The folder's full Path goes into the folderName slot, and the adjusted path
                    // goes into the path slot that the factory uses for the tooltip. An empty
                    // label, path or adjusted path throws from the parameters constructor and
                    // fails the whole call.
                    offlineFolders.AddRange(offlineFoldersResult.Value.Select(offlineFolder => _mOfflineFolderViewModelFactory.Create(new OfflineFolderViewModelCreationParameters(
                                connectedDrive.DriveId,
                                connectedDrive.Label,
                                offlineFolder.Path,
                                FileSystemUtils.GetPathWithoutMountPoint(
                                    connectedDrive.Letter,
                                    connectedDrive.MountPoint,
                                    offlineFolder.Path),
                                offlineFolder.SyncStatus,
                                offlineFolder.FolderSize,
                                offlineFolder.IsManagedByOrganisation))));
                }
            }

            return offlineFolders;
        }
    }
}
