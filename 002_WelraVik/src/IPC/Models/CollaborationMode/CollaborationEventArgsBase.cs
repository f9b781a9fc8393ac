using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// Common part of the collaboration events: which document of which drive, open in which
	/// application. Two events are equal when they are of the same type and name the same drive,
	/// file and process, so an event repeated while the first is still handled can be recognised.
	/// </summary>
	public abstract class CollaborationEventArgsBase
	{
		[JsonProperty("driveID")]
		public string DriveId { get; set; }

		[JsonProperty("remoteFileName")]
		public string RemoteFileName { get; set; }

		[JsonProperty("processName")]
		public string ProcessName { get; set; }

		public override bool Equals(object obj)
		{
			return obj is CollaborationEventArgsBase other
				&& other.GetType() == GetType()
				&& other.DriveId == DriveId
				&& other.RemoteFileName == RemoteFileName
				&& other.ProcessName == ProcessName;
		}

		public override int GetHashCode()
		{
			var hashCode = GetType().GetHashCode();
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(DriveId);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(RemoteFileName);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ProcessName);
			return hashCode;
		}
	}
}
