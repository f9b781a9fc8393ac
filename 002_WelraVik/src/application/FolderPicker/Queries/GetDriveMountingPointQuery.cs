/*
 * Returns the mount point of the connected drive whose letter starts a given path. Like the
 * shared-folder query, it blocks on each call to fetch the drive list first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;

namespace WelraVik.application.FolderPicker.Queries
{
    public class GetDriveMountingPointQuery : IGetDriveMountingPointQuery
    {
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private IReadOnlyCollection<Drive> _mDrives;

        public GetDriveMountingPointQuery(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
        }

        public string Get(string path)
        {
            Task.WaitAll(GetDrives());
            // Uses the same case-insensitive prefix match. The result is null when no drive
            // matches or the matching drive has no mount point.
            return _mDrives.FirstOrDefault(drive => path.ToLowerInvariant().StartsWith(drive.Letter.ToLowerInvariant()))?.MountPoint;
        }

        private async Task GetDrives()
        {
            _mDrives = await _mGetConnectedDrivesWELNOVELQuery.Get();
        }
    }
}
