/*
 * Holds the reply to a drive connect request: a status code, an SCDA fallback flag and the drive
 * letter.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    /// <summary>
    /// Model for response from WELNOVEL
    /// </summary>
    public class ConnectDriveResponse
    {
        [JsonProperty(PropertyName = "statusCode")]
        public ConnectDriveStatusCode StatusCode { get; set; }

        [JsonProperty(PropertyName = "isSCDAFallback")]
        public bool IsSCDAFallback { get; set; }

        [JsonProperty(PropertyName = "letter")]
        public string Letter { get; set; }
    }
}
