/*
 * JSON shapes for asking for sync log entries and for each entry returned, with snake_case names
 * set by JsonProperty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelraVik.IPC
{
    /// <summary>
    /// Filter and paging values for a sync log request; the nullable members can be left null where
    /// no value is set.
    /// </summary>
    class SyncLogParams
    {
        [JsonProperty(PropertyName = "drives")]
        public List<string> Drives { get; set; }

        [JsonProperty(PropertyName = "time_limit")]
        public long? TimeLimit { get; set; }

        [JsonProperty(PropertyName = "statuses")]
        public List<string> Statuses { get; set; }

        [JsonProperty(PropertyName = "reverse")]
        public bool? Reverse { get; set; }

        [JsonProperty(PropertyName = "limit")]
        public long? Limit { get; set; }

        [JsonProperty(PropertyName = "offset")]
        public long? Offset { get; set; }
    }

    /// <summary>
    /// One sync log entry as read from JSON; Location is non-nullable, so it holds zero when
    /// absent.
    /// </summary>
    class SyncLog
    {
        [JsonProperty(PropertyName = "location")]
        public uint Location { get; set; }

        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "direction")]
        public string Direction { get; set; }

        [JsonProperty(PropertyName = "log_time")]
        public string LogTime { get; set; }
    }
}
