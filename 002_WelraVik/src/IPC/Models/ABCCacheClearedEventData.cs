using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    /// <summary>
    /// Potential ABC Cache events data, used for parsing subscribeABCCacheLogAppender command
    /// </summary>
    public class ABCCacheClearedEventData
    {
        [JsonProperty(PropertyName = "username")]
        public string Username { get; set; }

        [JsonProperty(PropertyName = "actualCysavikDomain")]
        public string Domain { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; }
    }
}
