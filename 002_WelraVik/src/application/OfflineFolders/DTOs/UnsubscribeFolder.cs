/*
 * One folder named by drive and path, serialized by Json.NET under the driveId and path keys.
 */
using Newtonsoft.Json;

namespace WelraVik.application.OfflineFolders.DTOs
{
    public class UnsubscribeFolder
    {
        [JsonProperty("driveId")]
        public string DriveId { get; set; }
        [JsonProperty("path")]
        public string Path { get; set; }

    }
}
