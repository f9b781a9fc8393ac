/*
 * Carries cache settings read from JSON: a cache path, an eviction threshold, and two flags for
 * whether the path is configured and whether the cache is present.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class ABCCacheConfigurationInfo
    {
        [JsonProperty(PropertyName = "cachePath")]
        public string CachePath { get; set; }

        [JsonProperty(PropertyName = "evictionThreshold")]
        public int EvictionThreshold { get; set; }

        [JsonProperty(PropertyName = "cachePathConfigured")]
        public bool CachePathConfigured { get; set; }

        [JsonProperty(PropertyName = "cachePresent")]
        public bool CachePresent { get; set; }
    }
}
