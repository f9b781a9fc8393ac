/*
 * Holds cache statistics read from snake_case JSON keys: how many files are cached, their total
 * size, and a completeness flag.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class AbcCacheStats
    {
        [JsonProperty(PropertyName = "num_cached_files")]
        public long NumCachedFiles { get; set; }

        [JsonProperty(PropertyName = "cached_size")] 
        public long CachedSize { get; set; }

        [JsonProperty(PropertyName = "is_complete")] 
        public bool IsComplete { get; set; }
    }
}
