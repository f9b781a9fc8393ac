using Newtonsoft.Json;

namespace WelraVik.IPC
{
    /// <summary>
    /// One path the sync skipped or excluded, as listed per drive by the skipped-paths query.
    /// </summary>
    public class SkippedPath
    {
        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }
    }

    /// <summary>
    /// Paging and filter options of the skipped-paths query; Offset and Limit select one page.
    /// </summary>
    public class SkippedPathsParams
    {
        [JsonProperty(PropertyName = "include_skips")]
        public bool IncludeSkips { get; set; }

        [JsonProperty(PropertyName = "include_excluded")]
        public bool IncludeExcluded { get; set; }

        /// <summary>
        /// Reports a skipped folder once instead of once per file inside it.
        /// </summary>
        [JsonProperty(PropertyName = "collapse_folders")]
        public bool CollapseFolders { get; set; }

        [JsonProperty(PropertyName = "offset")]
        public int Offset { get; set; }

        [JsonProperty(PropertyName = "limit")]
        public int Limit { get; set; }
    }
}
