/*
 * Error payload of a failed folder disconnect command: one numeric code.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class DisconnectConnectedFolderWELNOVELCommandErrorData
    {
        [JsonProperty("errorCode")]
        public int ErrorCode { get; set; }
    }
}
