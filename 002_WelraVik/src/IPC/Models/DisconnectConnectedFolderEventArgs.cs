using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	/// <summary>
	/// Asks the UI to disconnect one connected folder of a drive.
	/// </summary>
	public class DisconnectConnectedFolderEventArgs
	{
		[JsonProperty("driveId")]
		public string DriveId { get; set; }

		[JsonProperty("local_path")]
		public string LocalPath { get; set; }

		[JsonProperty("remote_path")]
		public string RemotePath { get; set; }
	}
}
