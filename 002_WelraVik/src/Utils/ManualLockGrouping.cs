using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using WelraVik.IPC.Models;
using WelraVik.application.AdvancedView.Queries;
using WelraVik.Utils;

namespace WelraVik.Utils
{
    /// Handles the grouping of drives by back-agent (account), including SmartCache deduplication,
    /// and the ownership resolution that prevents a path owned by D2 from being shown as REMOVED
    /// under D1 when they share the same back-agent.
    public static class ManualLockGrouping
    {
        public static bool IsSmartCacheDrive(Drive drive)
        {
            // Both connected and disconnected SmartCache states count, so grouping does not change
            // with connection state.
            return drive.ConnectionState == DriveConnectionState.SmartCacheConnected
                || drive.ConnectionState == DriveConnectionState.SmartCacheDisconnected;
        }

        /// Longest-mount-point wins. Returns null when the path doesn't fall under any drive in the group
        /// (i.e. it's a "foreign" lock).
        public static Drive FindOwningDrive(IEnumerable<Drive> groupDrives, string cloudPath)
        {
            // Longest mount point wins: with "\" and "\Team", "\Team\a" belongs to the "\Team"
            // drive. Drives with no mount point match every path and sort last.
            return groupDrives
                .Where(d => FileSystemUtils.PathStartsWithMountPoint(cloudPath, d.MountPoint))
                .OrderByDescending(d => (d.MountPoint ?? string.Empty).Length)
                .FirstOrDefault();
        }

        /// Builds the list of (drive, coveredDrives) query targets for a single group.
        /// Non-SC drives each become their own entry. SC drives collapse: the first SC drive becomes the
        /// query representative and covers the whole SC set; the rest are omitted from the query loop
        /// (but still included in the coveredDrives set so ownership checks treat their files as business).
        public static List<(Drive drive, IReadOnlyList<Drive> covered)> BuildQueriesForGroup(List<Drive> groupDrives)
        {
            // Non-SmartCache drives keep their original order, and the SmartCache entry always
            // comes last.
            var queries = groupDrives
                .Where(d => !IsSmartCacheDrive(d))
                .Select(d => (drive: d, covered: (IReadOnlyList<Drive>)new[] { d }))
                .ToList();

            var scDrives = groupDrives.Where(IsSmartCacheDrive).ToList();
            if (scDrives.Count > 0)
            {
                // One query per SmartCache set. Ownership is still resolved across every drive in
                // the set.
                queries.Add((drive: scDrives[0], covered: scDrives));
            }

            return queries;
        }

        /// Queries the back-agent once per unique (domain, username) and resolves each returned path to
        /// the drive that actually owns it in local state. Paths whose "owning drive" is not in the set
        /// of queried drives (i.e. genuine foreign locks) are not returned by any query call anyway.
        /// DriveIds covered by a query call that succeeded are reported via the second set.
        public static async Task<(Dictionary<string, List<ManuallyLockedFile>> byOwner, HashSet<string> refreshedDriveIds)> ResolveLocksByOwner(
            IEnumerable<Drive> drives,
            IGetManuallyLockedFilesQuery query,
            Action<Drive, string> onQueryFailed = null)
        {
            var byOwnerDriveId = new Dictionary<string, List<ManuallyLockedFile>>();
            var claimed = new HashSet<(string driveId, string path)>();
            var refreshed = new HashSet<string>();

            // One group per (domain, username) pair. Drives in different groups never claim each
            // other's files.
            foreach (var group in drives.GroupBy(d => new { d.ActualCysavikDomain, d.Username }))
            {
                var queries = BuildQueriesForGroup(group.ToList());
                foreach (var (queryDrive, coveredDrives) in queries)
                {
                    var result = await query.Execute(queryDrive.DriveId);
                    if (result == null || result.IsFailed)
                    {
                        onQueryFailed?.Invoke(queryDrive, result?.Errors?.FirstOrDefault()?.Message);
                        continue;
                    }

                    foreach (var coveredDrive in coveredDrives)
                    {
                        // Failed queries add nothing.
                        refreshed.Add(coveredDrive.DriveId);
                    }

                    foreach (var file in result.Value)
                    {
                        var owner = FindOwningDrive(coveredDrives, file.Path);
                        // Files outside every covered mount point are skipped. claimed drops the
                        // same (owner, path) pair when a later query in the group returns it
                        // again.
                        if (owner == null || !claimed.Add((owner.DriveId, file.Path)))
                        {
                            continue;
                        }

                        if (!byOwnerDriveId.TryGetValue(owner.DriveId, out var list))
                        {
                            list = new List<ManuallyLockedFile>();
                            byOwnerDriveId[owner.DriveId] = list;
                        }
                        list.Add(file);
                    }
                }
            }

            return (byOwnerDriveId, refreshed);
        }

        /// Given the query results for one drive, returns the subset the UI prompt should surface.
        /// SC drives are "full-access" representatives: files owned by sibling SC drives are suppressed
        /// so the user is only prompted once per SC set. Non-SC drives pass through unchanged.
        public static List<ManuallyLockedFile> FilterForSingleDrivePrompt(
            Drive drive,
            IReadOnlyList<Drive> accountDrives,
            IReadOnlyDictionary<string, List<ManuallyLockedFile>> byOwnerDriveId)
        {
            // Drives with no id, no entry or an empty list all yield a new empty list, never null.
            if (drive.DriveId == null || !byOwnerDriveId.TryGetValue(drive.DriveId, out var values) || values.Count == 0)
            {
                return new List<ManuallyLockedFile>();
            }

            if (!IsSmartCacheDrive(drive))
            {
                // Returns the shared list from the dictionary itself, not a copy.
                return values;
            }

            var remainingScDrives = accountDrives
                .Where(d => d.DriveId != drive.DriveId && IsSmartCacheDrive(d))
                .ToList();

            // Keeps only files that no other SmartCache drive in the account could own.
            return values
                .Where(f => FindOwningDrive(remainingScDrives, f.Path) == null)
                .ToList();
        }
    }
}
