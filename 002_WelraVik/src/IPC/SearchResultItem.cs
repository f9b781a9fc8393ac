using System;
using Newtonsoft.Json;

namespace WelraVik.IPC
{
    /// <summary>
    /// One hit of a drive search. Path is the remote path with '/' separators; SearchType tells a
    /// file from a folder.
    /// </summary>
    public class SearchResultItem
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        [JsonProperty(PropertyName = "ownerFirstName")]
        public string OwnerFirstName { get; set; }

        [JsonProperty(PropertyName = "ownerLastName")]
        public string OwnerLastName { get; set; }

        [JsonProperty(PropertyName = "isShortcut")]
        public bool IsShortcut { get; set; }

        [JsonProperty(PropertyName = "lastModifiedTimestamp")]
        public DateTime LastModifiedTimestamp { get; set; }

        [JsonProperty(PropertyName = "searchType")]
        public SearchResultType SearchType { get; set; }
    }
}
