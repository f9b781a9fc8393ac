/*
 * Per-path counts read from JSON: uploads and downloads still remaining, plus skipped and excluded
 * items.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class PathInfo
    {
        [JsonProperty(PropertyName = "remainingUploads")]
        public int RemainingUploads { get; set; }

        [JsonProperty(PropertyName = "remainingDownloads")]
        public int RemainingDownloads { get; set; }

        [JsonProperty(PropertyName = "skipCount")]
        public int SkipCount { get; set; }

        [JsonProperty(PropertyName = "excludeCount")]
        public int ExcludeCount { get; set; }
    }
}
