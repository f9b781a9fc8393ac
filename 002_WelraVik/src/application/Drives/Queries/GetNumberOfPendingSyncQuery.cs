/*
 * Counts the work still waiting to sync for a drive: the online upload count plus the offline sync
 * state's remaining uploads, remaining downloads, skipped items and excluded items.
 */
using System.Threading.Tasks;
using FluentResults;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.IPC;

namespace WelraVik.application.Drives.Queries
{
	public class GetNumberOfPendingSyncQuery : IGetNumberOfPendingSyncQuery
	{
		public GetNumberOfPendingSyncQuery(IGetOfflineSyncStateWELNOVELQuery getOfflineSyncStateWELNOVELQuery)
		{
			_mGetOfflineSyncStateWELNOVELQuery = getOfflineSyncStateWELNOVELQuery;
		}

		/// <summary>
		/// Example: 2 online uploads, 3 remaining uploads, 1 download, 4 skipped and 1 excluded
		/// give 11. Without an offline state or PathInfo, only the online count is returned. No
		/// failed Result is produced here.
		/// </summary>
		public async Task<Result<int>> Get(Drive drive)
		{
			int onlineUploadCount = await WELNOVELCommands.GetOnlineUploadCountforDrive(drive);

			var offlineSyncState = await _mGetOfflineSyncStateWELNOVELQuery.Get(drive.DriveId);

			int numberOfPendingUploads = 0;
			int numberOfPendingDownloads = 0;
			int numberOfPendingSkips = 0;

			if (offlineSyncState?.PathInfo != null)
			{
				numberOfPendingUploads = offlineSyncState.PathInfo.RemainingUploads;
				numberOfPendingDownloads = offlineSyncState.PathInfo.RemainingDownloads;
				numberOfPendingSkips = offlineSyncState.PathInfo.SkipCount + offlineSyncState.PathInfo.ExcludeCount;
			}

			int numberOfPendingSync = onlineUploadCount + numberOfPendingUploads + numberOfPendingSkips + numberOfPendingDownloads;

			return Result.Ok(numberOfPendingSync);
		}

		private readonly IGetOfflineSyncStateWELNOVELQuery _mGetOfflineSyncStateWELNOVELQuery;
	}
}
