using System;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	/// <summary>
	/// One connected (linked) folder of a drive, as the getConnectedFolders command reports it.
	/// SyncStatus and FolderSize are only filled when the details were asked for.
	/// </summary>
	public class ConnectedFolderData : ICloneable
	{
		[JsonProperty(PropertyName = "local_path")]
		public string LocalPath { get; set; }

		[JsonProperty(PropertyName = "remote_path")]
		public string RemotePath { get; set; }

		/// <summary>
		/// Greater than 0 for every folder the service knows.
		/// </summary>
		[JsonProperty(PropertyName = "location_id")]
		public uint LocationId { get; set; }

		[JsonProperty(PropertyName = "state")]
		public ConnectedFolderState State { get; set; }

		[JsonProperty(PropertyName = "sync_status")]
		public SyncFolderStatus SyncStatus { get; set; }

		[JsonProperty(PropertyName = "size")]
		public long FolderSize { get; set; }

		[JsonProperty(PropertyName = "is_mass_deployment")]
		public bool IsManagedByOrganisation { get; set; }

		/// <summary>
		/// A separate record with the same values; every member is a string or a value type.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
