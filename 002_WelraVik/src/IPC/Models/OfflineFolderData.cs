using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelraVik.IPC.Models
{
    /// <summary>
    /// Represents data about cloud offline folder and its sync status
    /// </summary>
    public class OfflineFolderData : ICloneable
    {
        /// <summary>
        /// Path of the offline folder
        /// </summary>
        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        /// <summary>
        /// Offline sync status of the folder
        /// </summary>
        [JsonProperty(PropertyName = "sync_status")]
        public SyncFolderStatus SyncStatus { get; set; }

        /// <summary>
        /// Offline folder size
        /// </summary>
        [JsonProperty(PropertyName = "folder_size")]
        public long FolderSize { get; set; }

        /// <summary>
        /// Does offline folder was synced as part of Mass Deployment
        /// </summary>
        [JsonProperty(PropertyName = "is_mass_deployment")]
        public bool IsManagedByOrganisation { get; set; }

        /// <summary>
        /// Shallow copy; every member is a string or a value type, so the clone shares only the
        /// Path string.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
