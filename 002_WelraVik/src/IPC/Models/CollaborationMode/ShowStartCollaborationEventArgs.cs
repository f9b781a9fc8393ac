using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// Offers to start collaborating on a document in the given integration.
	/// </summary>
	public class ShowStartCollaborationEventArgs : CollaborationEventArgsBase
	{
		[JsonProperty("fileId")]
		public string FileId { get; set; }

		[JsonProperty("appId")]
		public string AppId { get; set; }

		[JsonProperty("integrationId")]
		public string IntegrationId { get; set; }

		[JsonProperty("isSessionActive")]
		public bool IsSessionActive { get; set; }

		[JsonProperty("applicationName")]
		public string ApplicationName { get; set; }

		/// <summary>
		/// Whether the integration is the drive's default one.
		/// </summary>
		[JsonProperty("isDefault")]
		public bool IsDefault { get; set; }
	}
}
