using Newtonsoft.Json;

namespace WelraVik.IPC
{
    /// <summary>
    /// Payload of the SCDA drive upgrade event: the version offered and the domain it is for.
    /// </summary>
    public class SCDADriveUpgradeAvailableData
    {
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "SCDADomain")]
        public string SCDADomain { get; set; }
    }
}
