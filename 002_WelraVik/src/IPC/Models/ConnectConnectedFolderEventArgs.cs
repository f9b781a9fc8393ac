using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	/// <summary>
	/// Asks the UI to connect a local folder; the user picks the cloud side.
	/// </summary>
	public class ConnectConnectedFolderEventArgs
	{
		[JsonProperty("local_path")]
		public string LocalPath { get; set; }
	}
}
