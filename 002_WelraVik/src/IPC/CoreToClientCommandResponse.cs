/*
 * JSON reply shape: an integer code under "error" and a typed payload under "data".
 */
using Newtonsoft.Json;

namespace WelraVik.IPC
{
    internal class CoreToClientCommandResponse<TData>
    {
        [JsonProperty(PropertyName = "error")]
        public int Error { get; set; }

        [JsonProperty(PropertyName = "data")]
        public TData Data { get; set; }
    }
}
