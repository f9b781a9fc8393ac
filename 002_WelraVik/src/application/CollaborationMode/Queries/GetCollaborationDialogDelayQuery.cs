/*
 * Looks up a connected drive by id and turns its collaboration dialog delay, given in
 * milliseconds, into a TimeSpan wrapped in a result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using FluentResults;

namespace WelraVik.application.CollaborationMode.Queries
{
    internal class GetCollaborationDialogDelayQuery : IGetCollaborationDialogDelayQuery
    {
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;

        public GetCollaborationDialogDelayQuery(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
        }

        public async Task<Result<TimeSpan>> Get(string driveId)
        {
            var driveResult = await GetDrive(driveId);
            if (driveResult.IsFailed)
            {
                return Result.Fail($"Failed to get data for drive: {driveId}");
            }

            // Example: a delay of 1500 ms becomes a TimeSpan of 1.5 seconds. The failure text from
            // GetDrive is replaced by a message naming the drive id.
            return new TimeSpan(0, 0, 0, 0, driveResult.Value.CollaborationDialogDelayMs).ToResult();
        }

        private async Task<Result<Drive>> GetDrive(string driveId)
        {
            // If several drives share the id, the first in the query's order is used.
            var drive = (await _mGetConnectedDrivesWELNOVELQuery.Get()).FirstOrDefault(d => d.DriveId == driveId);
            if (drive == null)
            {
                return Result.Fail($"Could not find drive with driveId: {driveId}");
            }

            return Result.Ok(drive);
        }
    }
}
