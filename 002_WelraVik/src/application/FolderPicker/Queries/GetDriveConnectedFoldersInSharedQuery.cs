/*
 * Tells whether the connected drive whose letter starts a given path has folders connected in
 * shared. Every call blocks while it fetches the current drive list through the IPC drive query,
 * then matches the path against the drive letters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;

namespace WelraVik.application.FolderPicker.Queries
{
    public class GetDriveConnectedFoldersInSharedQuery : IGetDriveConnectedFoldersInSharedQuery
    {
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        /// <summary>
        /// Overwritten by each Get call, so it holds only the latest fetched list.
        /// </summary>
        private IReadOnlyCollection<Drive> _mDrives;

        public GetDriveConnectedFoldersInSharedQuery(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery ?? throw new ArgumentNullException(nameof(getConnectedDrivesWELNOVELQuery));
        }

        public bool Get(string path)
        {
            // Blocks the calling thread until the drive list has been fetched.
            Task.WaitAll(GetDrives());
            // Case-insensitive prefix match, and the first match wins. For example, path "D:\Work"
            // and letter "d" match as "d:\work" starts with "d". No matching drive gives false.
            return _mDrives.FirstOrDefault(drive => path.ToLowerInvariant().StartsWith(drive.Letter.ToLowerInvariant()))?.ConnectedFoldersInShared ?? false;
        }

        private async Task GetDrives()
        {
            _mDrives = await _mGetConnectedDrivesWELNOVELQuery.Get();
        }
    }
}
