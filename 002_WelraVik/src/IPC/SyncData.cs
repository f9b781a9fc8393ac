using Newtonsoft.Json;

namespace WelraVik.IPC
{
    /// <summary>
    /// The "upload" or "download" part of an offline progress update (sample in
    /// OfflineProgressUpdateData). Only the drive it belongs to is read.
    /// </summary>
    public class SyncData
    {
        [JsonProperty(PropertyName = "driveID")]
        public string DriveID { get; set; }
    }
}
