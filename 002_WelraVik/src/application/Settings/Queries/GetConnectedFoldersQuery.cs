/*
 * Lists the connected folders of every connected drive as view models. It first fetches the
 * drives, then awaits one folder query per drive in turn. Each folder is combined with its drive's
 * id and label and passed through the factory. A drive whose folder query fails is logged and
 * skipped, so the caller gets whatever the other drives returned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using WelraVik.application.Settings.Factories;
using WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.Settings.Queries
{
    public interface IGetConnectedFoldersQuery
    {
        Task<IReadOnlyCollection<ConnectedFolderViewModelBase>> Get();
    }

    public class GetConnectedFoldersQuery : IGetConnectedFoldersQuery
    {
        private readonly IGetConnectedFoldersWELNOVELQuery _mGetConnectedFoldersWELNOVELQuery;
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly IFactory<ConnectedFolderViewModel, ConnectedFolderViewModelCreationParameters> _mConnectedFolderViewModelFactory;

        private readonly Logger _mLogger;

        public GetConnectedFoldersQuery(
            IGetConnectedFoldersWELNOVELQuery getConnectedFoldersWELNOVELQuery,
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
            IFactory<ConnectedFolderViewModel, ConnectedFolderViewModelCreationParameters> connectedFolderViewModelFactory)
        {
            _mGetConnectedFoldersWELNOVELQuery = getConnectedFoldersWELNOVELQuery;
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
            _mConnectedFolderViewModelFactory = connectedFolderViewModelFactory;

            // The logger is named after this class, so failures appear under that name.
            _mLogger = LogHelper.GetLogger(nameof(GetConnectedFoldersQuery));
        }


        /// <summary>
        /// Results are ordered by drive, then by folder within each drive. No drives, or all drives
        /// failing, yields an empty collection.
        /// </summary>
        public async Task<IReadOnlyCollection<ConnectedFolderViewModelBase>> Get()
        {
            var connectedDrives = await _mGetConnectedDrivesWELNOVELQuery.Get();

            var connectedFolders = new List<ConnectedFolderViewModelBase>();
            foreach (var connectedDrive in connectedDrives)
            {
                var connectedFoldersResult =
                    await _mGetConnectedFoldersWELNOVELQuery.Get(connectedDrive.DriveId, true);
                if (connectedFoldersResult.IsFailed)
                {
                    // Error messages are joined with ", ", e.g. errors "A" and "B" are logged as
                    // "A, B".
                    _mLogger.Error($"Failed to obtain connected folders with errors: {string.Join(", ", connectedFoldersResult.Errors.Select(error => error.Message))}");
                    continue;
                }

                // The drive label becomes the drive name. An empty label, remote path or local
                // path makes the parameters constructor throw, and nothing here catches that, so
                // the whole Get call fails.
                connectedFolders.AddRange(connectedFoldersResult
                    .Value.Select(connectedFolder =>
                        _mConnectedFolderViewModelFactory.Create(new ConnectedFolderViewModelCreationParameters(
                            connectedDrive.DriveId,
                            connectedDrive.Label,
                            connectedFolder.RemotePath,
                            connectedFolder.LocalPath,
                            connectedFolder.SyncStatus,
                            connectedFolder.FolderSize,
                            connectedFolder.IsManagedByOrganisation))));
            }

            return connectedFolders;
        }
    }
}
