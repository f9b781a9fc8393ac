/*
 * Deserialises a status and updated drive info; the drive info's JSON key starts with an uppercase
 * letter and must match exactly.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class ABCCacheConfigurationResult
    {
        [JsonProperty("status")]
        public ConfigurationStatus Status { get; set; }

        [JsonProperty("UpdatedDriveInfo")]
        public LocalDriveInfo UpdatedDriveInfo { get; set; }
    }
}
