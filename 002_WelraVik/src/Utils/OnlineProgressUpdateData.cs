/*
 * Holds a progress message, mapped with Newtonsoft.Json, that names a drive and a path and says
 * whether work on it has started.
 */
using Newtonsoft.Json;

namespace WelraVik.Utils
{
    class OnlineProgressUpdateData
    {
        [JsonProperty(PropertyName = "driveId")]
        public string DriveId { get; set; }

        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        [JsonProperty(PropertyName = "started")]
        public bool Started { get; set; }
    }
}
