using Newtonsoft.Json;

namespace WelraVik.IPC
{
    /// <summary>
    /// An item the cloud side skipped, tagged with the drive it belongs to.
    /// </summary>
    public class OnlineSkip
    {
        [JsonProperty(PropertyName = "driveID")]
        public string DriveID { get; set; }
    }
}
