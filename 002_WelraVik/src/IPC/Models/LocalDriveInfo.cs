/*
 * Describes a local drive read from JSON: its letter, its label, and its available and total space
 * as GiB doubles.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class LocalDriveInfo
    {
        [JsonProperty(PropertyName = "letter")]
        public string Letter { get; set; }

        [JsonProperty(PropertyName = "label")]
        public string Label { get; set; }

        [JsonProperty(PropertyName = "availableGiB")]
        public double AvailableGiB { get; set; }

        [JsonProperty(PropertyName = "totalGiB")]
        public double TotalGiB { get; set; }
    }
}
