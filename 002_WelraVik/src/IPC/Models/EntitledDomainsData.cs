using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    /// <summary>
    /// Data object for parsing JSON response from subscribeEntitledDomainsToDriveMount WELNOVEL command
    /// </summary>
    public class EntitledDomainsData : ICloneable
    {
        [JsonProperty(PropertyName = "local_domain")]
        public string LocalDomain { get; set; }

        [JsonProperty(PropertyName = "entitled_domains")]
        public IReadOnlyCollection<string> EntitledDomains { get; set; }

        /// <summary>
        /// Shallow copy: the clone shares the same EntitledDomains collection.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
