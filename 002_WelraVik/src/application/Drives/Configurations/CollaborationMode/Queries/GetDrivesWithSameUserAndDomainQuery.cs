/*
 * Reports whether another connected drive has both the same domain and the same username as the
 * given drive. It fetches all connected drives, finds the given one by ID and compares the rest
 * against it.
 */
using System.Linq;
using System.Threading.Tasks;

using WelraVik.IPC.Queries;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.Queries
{
	public class GetDrivesWithSameUserAndDomainQuery : IGetDrivesWithSameUserAndDomainQuery
	{
		private readonly IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery;

		public GetDrivesWithSameUserAndDomainQuery(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
		{
			this.getConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
		}

		public async Task<bool> Any(string driveId)
		{
			var drives = await this.getConnectedDrivesWELNOVELQuery.Get().ConfigureAwait(false);
			// First throws InvalidOperationException when no connected drive has this ID.
			var mainDrive = drives.First( drive => drive.DriveId == driveId);
			// The drive itself is excluded by ID, so a single connected drive gives false.
			return drives.Where( drive => drive.DriveId != driveId && drive.Domain == mainDrive.Domain && drive.Username == mainDrive.Username ).Any();
		}
	}
}
