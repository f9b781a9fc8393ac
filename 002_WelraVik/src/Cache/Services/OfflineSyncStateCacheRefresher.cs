/*
 * Applies offline sync progress updates from the pipe to the offline sync state held by the query,
 * keyed by drive id.
 */
using System.Collections.Generic;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using Newtonsoft.Json;

namespace WelraVik.Cache.Services
{
    public class OfflineSyncStateCacheRefresher
    {
        private readonly IGetOfflineSyncStateWELNOVELQuery _mGetOfflineSyncStateWELNOVELQuery;

        public OfflineSyncStateCacheRefresher(IGetOfflineSyncStateWELNOVELQuery getOfflineSyncStateWELNOVELQuery)
        {
            _mGetOfflineSyncStateWELNOVELQuery = getOfflineSyncStateWELNOVELQuery;
            PipeEventManager.OfflineProgressUpdate += (string parameters) => OfflineProgressChanged(parameters);
        }

        private void OfflineProgressChanged(string parameters)
        {
            var progressUpdate = JsonConvert.DeserializeObject<ECDEventParameter<OfflineProgressUpdateData>>(parameters)?.Data;
            
            // Payloads that are empty or have no Data change nothing.
            if (progressUpdate == null)
            {
                return;
            }

            if (_mGetOfflineSyncStateWELNOVELQuery.Data == null)
            {
                // Creates the dictionary on the first update, so the write below has a target.
                _mGetOfflineSyncStateWELNOVELQuery.Set(new Dictionary<string, OfflineSyncState>());
            }

            // Each update replaces the whole entry for its drive. An update for drive A overwrites
            // A's earlier state and keeps only the new PathInfo, while entries for other drives
            // are untouched.
            _mGetOfflineSyncStateWELNOVELQuery.Data[progressUpdate.DriveId] = new OfflineSyncState
            {
                PathInfo = progressUpdate.PathInfo
            };
        }
    }
}
