using System;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    /// <summary>
    /// Data object which reads response from SCDA command,
    /// describing user teams permissions wrt certain cloud folder
    /// </summary>
    public class PermissionsData : ICloneable
    {
        [JsonProperty(PropertyName = "permissions")]
        public FolderPermission[] Permissions { get; set; }

        /// <summary>
        /// Shallow copy: the clone shares the same Permissions array.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
