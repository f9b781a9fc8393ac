/*
 * Reads a CLI state and an installation source from JSON; both enums use StringEnumConverter, so
 * they serialise as member names and names in JSON parse back to members.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelraVik.IPC.Models
{
    public class AgenticCliStateResponse
    {
        [JsonProperty(PropertyName = "state")]
        [JsonConverter(typeof(StringEnumConverter))]
        public AgenticCliState State { get; set; }

        [JsonProperty(PropertyName = "source")]
        [JsonConverter(typeof(StringEnumConverter))]
        public AgenticCliInstallationSource Source { get; set; }
    }
}
