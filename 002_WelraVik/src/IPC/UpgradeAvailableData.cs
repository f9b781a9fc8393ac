using Newtonsoft.Json;

namespace WelraVik.IPC
{
    /// <summary>
    /// Payload of the upgrade-available event: the version that can be installed.
    /// </summary>
    public class UpgradeAvailableData
    {
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }
    }
}
