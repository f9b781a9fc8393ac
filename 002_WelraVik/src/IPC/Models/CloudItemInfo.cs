/*
 * Describes a cloud item read from JSON: its path, group and entry IDs, permission string and
 * whether it is a folder.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class CloudItemInfo
    {
        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        [JsonProperty(PropertyName = "groupId")]
        public string GroupId { get; set; }

        [JsonProperty(PropertyName = "entryId")]
        public string EntryId { get; set; }

        [JsonProperty(PropertyName = "permission")]
        public string Permission { get; set; }

        [JsonProperty(PropertyName = "isFolder")]
        public bool IsFolder { get; set; }


        /// <summary>
        /// Computed from GroupId alone and kept out of serialised JSON by JsonIgnore; a null or
        /// empty GroupId gives false.
        /// </summary>
        [JsonIgnore]
        public bool IsKnownToCloud => !string.IsNullOrEmpty(GroupId);
    }
}
