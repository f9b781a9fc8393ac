using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// Progress of a collaboration being opened; Status tells the step or what stops it.
	/// </summary>
	public class OnCollaborationStartEventArgs : CollaborationEventArgsBase
	{
		[JsonProperty("fileId")]
		public string FileId { get; set; }

		[JsonProperty("appId")]
		public string AppId { get; set; }

		[JsonProperty("integrationId")]
		public string IntegrationId { get; set; }

		[JsonProperty("isSessionActive")]
		public bool IsSessionActive { get; set; }

		[JsonProperty("status")]
		public OpenCollaborationStatus Status { get; set; }
	}
}
