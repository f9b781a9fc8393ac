/*
 * Holds one named flag whose value stays a raw JToken, so any JSON type can be read.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Models
{
    public class LocalFeatureFlags
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "value")]
        public JToken Value { get; set; }
    }
}
