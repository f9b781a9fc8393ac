/*
 * Resolves which connected drive holds a path. It fetches the connected drives, takes the first
 * character of the path root as the drive letter, and matches that against each drive's Letter.
 * Any exception, like no match, becomes a failed Result.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using FluentResults;

namespace WelraVik.application.ConnectedFolders.Queries
{
    public class GetDriveQuery : IGetDriveQuery
    {
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;

        public GetDriveQuery(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
        }

        public async Task<Result<Drive>> Get(string path)
        {
            try
            {
                var connectedDrives = await _mGetConnectedDrivesWELNOVELQuery.Get();

                // For example, "C:\data" has root "C:\", which gives "C". A relative path has an
                // empty root, so Substring throws and the catch handles it.
                var driveLetter = Path.GetPathRoot(path).Substring(0, 1);

                // SingleOrDefault throws when several drives match, which becomes a failure below.
                var containingDrive = connectedDrives.SingleOrDefault(_drive => _drive.Letter.Contains(driveLetter));

                if (containingDrive == null)
                {
                    return Result.Fail($"Could not find drive for path: {path}");
                }

                return Result.Ok(containingDrive);
            }
            catch (Exception e)
            {
                return Result.Fail(e.Message);
            }
        }
    }
}
