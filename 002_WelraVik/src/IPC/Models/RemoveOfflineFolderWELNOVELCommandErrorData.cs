/*
 * Reads a numeric errorCode from a command's JSON data.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class RemoveOfflineFolderWELNOVELCommandErrorData
    {
        [JsonProperty("errorCode")]
        public int ErrorCode { get; set; }
    }
}
