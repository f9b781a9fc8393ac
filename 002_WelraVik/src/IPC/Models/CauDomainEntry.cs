using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    /// <summary>
    /// Model for response from WELNOVEL (SCDA)
    /// </summary>
    public class CauDomainEntry
    {
        [JsonProperty("canonicalDomain")] public string CanonicalDomain { get; set; }

        [JsonProperty("cauDomain")] public string CauDomain { get; set; }

        [JsonProperty("isAvailable")] public bool IsAvailable { get; set; }
    }
}
