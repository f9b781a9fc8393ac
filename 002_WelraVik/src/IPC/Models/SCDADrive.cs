/*
 * Reads a single-drive flag and a count of files pending upload from JSON.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class SCDADrive
    {
        [JsonProperty(PropertyName = "isSingleDrive")]
        public bool isSingleDrive { get; set; }

        [JsonProperty(PropertyName = "uploadPendingFiles")]
        public int uploadPendingFiles { get; set; }
    }
}
