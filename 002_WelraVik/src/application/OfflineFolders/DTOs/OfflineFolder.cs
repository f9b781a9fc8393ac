/*
 * JSON shape of one offline folder, serialized with the property names driveId and path.
 */
using Newtonsoft.Json;

namespace WelraVik.application.OfflineFolders.DTOs
{
    public class OfflineFolder
    {
        [JsonProperty(PropertyName = "driveId")]
        public string DriveId { get; set; }

        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }
    }
}
