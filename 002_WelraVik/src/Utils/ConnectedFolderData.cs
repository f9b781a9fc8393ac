/*
 * Maps one connected folder to and from JSON under snake_case keys: local and remote paths, a
 * numeric location id, its state and an optional size. Clone yields a separate object carrying the
 * same values.
 */
namespace WelraVik.Utils
{
    using System;
    using Newtonsoft.Json;

    internal class ConnectedFolderData : ICloneable
    {
        [JsonProperty(PropertyName = "local_path")]
        public string LocalPath { get; set; }

        [JsonProperty(PropertyName = "remote_path")]
        public string RemotePath { get; set; }

        [JsonProperty(PropertyName = "location_id")]
        public uint LocationId { get; set; }

        [JsonProperty(PropertyName = "state")]
        public ConnectedFolderState State { get; set; }

        /// <summary>
        /// Nullable, so a folder without a known size keeps null rather than zero.
        /// </summary>
        [JsonProperty(PropertyName = "size")]
        public int? Size { get; set; }

        public object Clone()
        {
            // MemberwiseClone already copies every property value; the lines after it reassign
            // them, and string.Copy gives the clone its own instances of both path strings.
            var clone = (ConnectedFolderData)this.MemberwiseClone();

            clone.RemotePath = string.Copy(this.RemotePath);
            clone.LocalPath = string.Copy(this.LocalPath);
            clone.LocationId = this.LocationId;
            clone.State = this.State;
            clone.Size = this.Size;           
            return clone;
        }
    }
}
