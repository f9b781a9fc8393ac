/*
 * Plain data classes that Newtonsoft.Json maps to and from a preferences JSON object: a debug
 * flag, throttling limits, and proxy settings with optional credentials. The attributes set the
 * JSON key names, so renaming a C# property leaves the format unchanged.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC
{
    internal class Preferences
    {
        [JsonProperty(PropertyName = "debug")]
        public bool Debug { get; set; }

        [JsonProperty(PropertyName = "throttling")]
        public ThrottlingSettings Limits { get; set; }

        [JsonProperty(PropertyName = "proxy")]
        public ProxySettings Proxy { get; set; }
    }

    internal class ThrottlingSettings
    {
        [JsonProperty(PropertyName = "uploadLimit")]
        public int Upload { get; set; }

        [JsonProperty(PropertyName = "downloadLimit")]
        public int Download { get; set; }
    }

    internal class ProxySettings
    {
        [JsonProperty(PropertyName = "mode")]
        public ProxyMode Mode { get; set; }

        [JsonProperty(PropertyName = "credentials")]
        public ProxyCredentials Credentials { get; set; }

        [JsonProperty(PropertyName = "host")]
        public string Host { get; set; }

        [JsonProperty(PropertyName = "port")]
        public int Port { get; set; }
    }

    internal class ProxyCredentials
    {
        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        [JsonProperty(PropertyName = "user")]
        public string Username { get; set; }
    }

    /// <summary>
    /// Unless a string enum converter is applied, Newtonsoft reads and writes these values as
    /// numbers, so the JSON holds 0 or 3.
    /// </summary>
    internal enum ProxyMode
    {
        Disabled,
        UseSpecifiedData = 3
    }
}
