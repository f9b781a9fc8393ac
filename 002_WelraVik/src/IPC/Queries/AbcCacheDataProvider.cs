/*
 * Builds a list of per-profile cache usage for drives in the SmartCacheConnected state. It asks
 * the connected-drives query for all drives and keeps one drive per username and domain pair. It
 * then requests cache stats for every pair at once and combines each drive with its stats. A
 * failed stats request is logged and the pair is dropped, so the list can be shorter than the
 * number of pairs. Only a null drive list makes the whole call fail.
 */
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;

namespace WelraVik.IPC.Queries
{
    public class AbcCacheDataProvider : IAbcCacheDataProvider
    {
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesQuery;
        private readonly IGetAbcCacheStatsWELNOVELQuery _mGetAbcCacheStatsQuery;
        private readonly Logger _logger = LogHelper.GetLogger("AbcCacheDataProvider");

        public AbcCacheDataProvider(
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesQuery,
            IGetAbcCacheStatsWELNOVELQuery getAbcCacheStatsQuery)
        {
            _mGetConnectedDrivesQuery = getConnectedDrivesQuery;
            _mGetAbcCacheStatsQuery = getAbcCacheStatsQuery;
        }

        public async Task<Result<List<AbcProfileCacheUsage>>> GetCacheUsageAsync()
        {
            var drives = await _mGetConnectedDrivesQuery.Get();
            // A null list is the only failure path here; an empty list falls through to the
            // empty-success return below.
            if (drives == null)
            {
                return Result.Fail("Failed to get connected drives");
            }

            // Grouping by the tuple keeps the first drive of each account, so three drives for the
            // same user and domain produce a single stats request.
            var smartCacheDrives = drives
                .Where(d => d.ConnectionState == DriveConnectionState.SmartCacheConnected)
                .GroupBy(d => (d.Username, d.ActualCysavikDomain))
                .Select(g => g.First())
                .ToList();

            if (!smartCacheDrives.Any())
            {
                return Result.Ok(new List<AbcProfileCacheUsage>());
            }

            // Select only describes the work; Task.WhenAll enumerates it and starts every request,
            // so the requests overlap instead of running one after another.
            var tasks = smartCacheDrives.Select(async drive =>
            {
                var result = await _mGetAbcCacheStatsQuery.Get(drive.Username, drive.ActualCysavikDomain);
                if (result.IsFailed)
                {
                    _logger.Warn($"Could not get cache stats for {drive.Username}@{drive.ActualCysavikDomain}: {result}");
                    // A null CacheStats marks a failed pair so the filter below can drop it
                    // without failing the whole call.
                    return (Drive: drive, CacheStats: null);
                }
                return (Drive: drive, CacheStats: result.Value);
            });

            // WhenAll returns results in the same order as smartCacheDrives, whatever order the
            // requests finish in.
            var results = await Task.WhenAll(tasks);

            var cacheUsage = results
                .Where(r => r.CacheStats != null)
                .Select(r => new AbcProfileCacheUsage
                {
                    Username = r.Drive.Username,
                    Domain = r.Drive.ActualCysavikDomain,
                    CacheUsedBytes = r.CacheStats.CachedSize,
                    IsCacheComplete = r.CacheStats.IsComplete
                })
                .ToList();

            return Result.Ok(cacheUsage);
        }
    }
}
