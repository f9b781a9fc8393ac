/*
 * Reads a sync progress snapshot from JSON: a batch ID, per-path counters, a sync state and an
 * optional sync status.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelraVik.IPC.Models
{
    public class OfflineSyncState
    {
        [JsonProperty(PropertyName = "batchId")]
        public int BatchId { get; set; }

        [JsonProperty(PropertyName = "pathInfo")]
        public PathInfo PathInfo { get; set; }


        [JsonProperty(PropertyName = "syncState")]
        public SyncState SyncState { get; set; }

        /// <summary>
        /// Nullable, so a missing or null syncStatus key leaves it null.
        /// </summary>
        [JsonProperty(PropertyName = "syncStatus")]
        public SyncStatus? SyncStatus { get; set; }
    }
}
