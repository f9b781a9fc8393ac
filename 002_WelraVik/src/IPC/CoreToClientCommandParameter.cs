/*
 * JSON envelope for a command: the name goes under "cmd" and the typed arguments under "params".
 */
using Newtonsoft.Json;

namespace WelraVik.IPC
{
    internal class CoreToClientCommandParameter<TParam>
    {
        [JsonProperty(PropertyName = "cmd")]
        public string Command { get; set; }

        [JsonProperty(PropertyName = "params")]
        public TParam Parameters { get; set; }
    }
}
