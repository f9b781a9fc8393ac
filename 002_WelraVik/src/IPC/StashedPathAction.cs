using Newtonsoft.Json;

namespace WelraVik.IPC
{
    /// <summary>
    /// The user's answer for a folder the service held back as too big to sync: Subscribe true
    /// syncs it, false leaves it online only.
    /// </summary>
    public class StashedPathAction
    {
        [JsonProperty(PropertyName = "driveId")]
        public string DriveId { get; set; }

        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        [JsonProperty(PropertyName = "subscribe")]
        public bool Subscribe { get; set; }
    }
}
