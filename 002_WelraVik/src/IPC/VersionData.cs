using Newtonsoft.Json;

namespace WelraVik.IPC
{
    /// <summary>
    /// Reply of the version query: the service's version and the build target it was made for.
    /// Internal, as EDTargetType is.
    /// </summary>
    internal class VersionData
    {
        [JsonProperty(PropertyName = "version")]
        public WELNOVELVersion Version { get; set; }

        [JsonProperty(PropertyName = "targetType")]
        public TargetTypeData TargetType { get; set; }
    }

    /// <summary>
    /// Build target with the text shown beside the version for QA and staging builds.
    /// </summary>
    internal class TargetTypeData
    {
        [JsonProperty(PropertyName = "type")]
        public EDTargetType Type { get; set; }

        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }
    }
}
