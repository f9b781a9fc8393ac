/*
 * Maps the preferences JSON onto nested objects: debug flags, bandwidth limits, proxy settings
 * with optional credentials, the open-file-link policy and a flag for the upload status floating
 * bar. The throttling and proxy objects are created at construction, so when their keys are absent
 * they stay non-null, with the proxy in Disabled mode.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelraVik.IPC.Models
{
    /// <summary>
    /// Data object representing response from getPreferences WELNOVEL command.
    /// </summary>
    public class Preferences
    {
        [JsonProperty(PropertyName = "debug")]
        public bool Debug { get; set; }

        [JsonProperty(PropertyName = "isDebugForcedByTimestamp")]
        public bool IsDebugForcedByTimestamp { get; set; }

        /// <summary>
        /// Starts as a fresh object with both limits at zero, which is kept when throttling is
        /// missing from the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "throttling")]
        public ThrottlingSettings Limits { get; set; } = new ThrottlingSettings();

        /// <summary>
        /// Defaults to Disabled mode with no host, port zero and null credentials until the proxy
        /// key supplies values.
        /// </summary>
        [JsonProperty(PropertyName = "proxy")]
        public ProxySettings Proxy { get; set; } = new ProxySettings{ Mode = ProxyMode.Disabled };

        [JsonProperty(PropertyName = "openFileLinkPolicy")]
        public OpenFileLinkPolicy OpenFileLinkPolicy { get; set; }

        [JsonProperty(PropertyName = "showUploadStatusFloatingBar")]
        public bool ShowUploadStatusFloatingBar { get; set; }
    }

    /// <summary>
    /// Represents bandwidth limits settings
    /// </summary>
    public class ThrottlingSettings
    {
        [JsonProperty(PropertyName = "uploadLimit")]
        public int Upload { get; set; }

        [JsonProperty(PropertyName = "downloadLimit")]
        public int Download { get; set; }
    }

    /// <summary>
    /// Represents proxy settings
    /// </summary>
    public class ProxySettings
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

    /// <summary>
    /// For userAndPass proxy mode, the credentials
    /// </summary>
    public class ProxyCredentials
    {
        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        /// <summary>
        /// The JSON key is user while the property is named Username.
        /// </summary>
        [JsonProperty(PropertyName = "user")]
        public string Username { get; set; }
    }
}
