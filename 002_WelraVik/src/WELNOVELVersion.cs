using Newtonsoft.Json;

namespace WelraVik
{
    /// <summary>
    /// Four-part version of the sync service, e.g. 4.9.1.2345: read from the registry's
    /// "major.minor.patch.build" string, or from the service's version reply.
    /// </summary>
    public class WELNOVELVersion
    {
        public WELNOVELVersion(int major, int minor, int patch, int build)
        {
            Major = major;
            Minor = minor;
            Patch = patch;
            Build = build;
        }

        [JsonProperty(PropertyName = "major")]
        public int Major { get; }

        [JsonProperty(PropertyName = "minor")]
        public int Minor { get; }

        [JsonProperty(PropertyName = "patch")]
        public int Patch { get; }

        [JsonProperty(PropertyName = "build")]
        public int Build { get; }
    }
}
