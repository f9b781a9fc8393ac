/*
 * Reads a success flag and a drive ID from the status and driveID JSON keys.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class FinalizePendingABCDriveAdditionResult
    {
        [JsonProperty("status")]
        public bool Status { get; set; }

        [JsonProperty("driveID")]
        public string driveID { get; set; }
    }
}
