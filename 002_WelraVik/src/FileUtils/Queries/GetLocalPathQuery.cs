/*
 * Turns a drive id and a remote path into a folder path that ends in a backslash. It looks the
 * drive up among the connected drives and strips the path using the drive's letter and mount
 * point, then keeps only the directory part. A drive that can't be found gives a failed result
 * rather than an exception.
 */
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.CollaborationMode.Queries;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using FluentResults;

namespace WelraVik.FileUtils.Queries;

public class GetLocalPathQuery : IGetLocalPathQuery
{
    private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;

    public GetLocalPathQuery(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
    {
        _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
    }

    public async Task<Result<string>> Get(string driveId, string remotePath)
    {
        Result<Drive> driveResult = await GetDrive(driveId);

        if (driveResult.IsFailed)
        {
            // ToResult<string> carries the lookup's errors into the string-typed result, so the
            // caller gets the "Could not find drive" message.
            return driveResult.ToResult<string>();
        }

        Drive drive = driveResult.Value;

        string remoteFilePathNormalized = FileSystemUtils.GetPathWithoutMountPoint(drive.Letter, drive.MountPoint, remotePath);
        string localFolderPath = WelnovelPath.GetDirectoryName(remoteFilePathNormalized);

        // Adds a trailing separator when missing, e.g. a directory part ending in Docs becomes
        // Docs\, while one already ending in a backslash stays as it is.
        if (!localFolderPath.EndsWith(@"\"))
        {
            localFolderPath += @"\";
        }

        return Result.Ok(localFolderPath);
    }

    private async Task<Result<Drive>> GetDrive(string driveId)
    {
        // Takes the first drive whose DriveId equals driveId exactly, which is case-sensitive; any
        // later drives with the same id are ignored.
        Drive drive = (await _mGetConnectedDrivesWELNOVELQuery.Get()).FirstOrDefault(d=> d.DriveId == driveId);

        if (drive == null)
        {
            return Result.Fail("Could not find drive with driveId: " + driveId);
        }

        return Result.Ok(drive);
    }
}
