/*
 * Finds the drive id for a path by fetching the connected drives and matching the first character
 * of the path's root against each drive's Letter. It returns a failed result when nothing matches
 * or when anything throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.IPC.Queries;
using FluentResults;

namespace WelraVik.application.ConnectedFolders.Queries
{
    public class GetDriveIdQuery : IGetDriveIdQuery
    {
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;

        public GetDriveIdQuery(
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
        }

        public async Task<Result<string>> Get(string path)
        {
            try
            {
                var drives = await _mGetConnectedDrivesWELNOVELQuery.Get();

                // For "D:\Work\a.txt" the root "D:\" gives "D", which Contains matches in a Letter
                // such as "D:". A rootless path throws here and comes back as a failed result.
                var driveLetter = Path.GetPathRoot(path).Substring(0, 1);
				var driveInfo = drives
                    .Where(drive => drive.Letter.Contains(driveLetter))
                    .Select(drive => drive.DriveId)
                    .SingleOrDefault();

                return string.IsNullOrEmpty(driveInfo)
                    ? Result.Fail<string>($"Could not find driveId for path: {path}")
                    : Result.Ok(driveInfo);
            }
            catch (Exception e)
            {
                return Result.Fail<string>(e.Message);
            }
        }
    }
}
