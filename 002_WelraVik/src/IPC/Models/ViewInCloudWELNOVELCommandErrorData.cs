/*
 * Error payload of a failed view-in-cloud command, holding one numeric code.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class ViewInCloudWELNOVELCommandErrorData
    {
        [JsonProperty("errorCode")]
        public int ErrorCode { get; set; }
    }
}
