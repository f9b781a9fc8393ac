/*
 * Keeps a per-drive cache of connected folders, filled on first lookup through
 * WELNOVELCommands.GetConnectedFolders, and returns the entry matching a location id. A single
 * AsyncLock guards the dictionary for both lookup and ForceRefresh, whose removal makes the next
 * lookup fetch again.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using NeoSmart.AsyncLock;
using NLog;

namespace WelraVik.Utils
{
    internal static class ConnectedFolderUtils
    {
        private static readonly AsyncLock Guard = new AsyncLock();
        private static readonly Dictionary<string, List<ConnectedFolderData>> ConnectedFolders = new Dictionary<string, List<ConnectedFolderData>>();

        public static async Task<ConnectedFolderData> GetConnectedFolderAsync(string driveId, uint locationId)
        {
            using (await Guard.LockAsync())
            {
                // Returns null when no entry matches, as ?. then skips Clone.
                return (ConnectedFolderData)(await GetConnectedFolderListAsync(driveId)).Find(cf => cf.LocationId == locationId)?.Clone();
            }
        }

        public static async Task ForceRefreshConnectedFoldersAsync(string driveId)
        {
            using (await Guard.LockAsync())
            {
                ConnectedFolders.Remove(driveId);
            }
        }

        /// <summary>
        /// Assumes the caller holds Guard; on a miss the fetch runs under that lock.
        /// </summary>
        private static async Task<List<ConnectedFolderData>> GetConnectedFolderListAsync(string driveId)
        {
            if (!ConnectedFolders.TryGetValue(driveId, out List<ConnectedFolderData> list))
            {
                list = await WELNOVELCommands.GetConnectedFolders(new Drive { DriveId = driveId }, false);
                ConnectedFolders.Add(driveId, list);
            }
            return list;
        }
    }
}
