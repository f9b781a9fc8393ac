using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// Offers to start collaborating when no default integration is set: the user picks one of
	/// the Integrations.
	/// </summary>
	public class ShowStartCollaborationWithoutDefaultAppEventArgs : CollaborationEventArgsBase
	{
		[JsonProperty("fileId")]
		public string FileId { get; set; }

		[JsonProperty("isSessionActive")]
		public bool IsSessionActive { get; set; }

		[JsonProperty("integrations")]
		public List<CollaborationIntegrationData> Integrations { get; set; }
	}

	/// <summary>
	/// An integration offered for a document, with the file size limit it has, if any.
	/// </summary>
	public class CollaborationIntegrationData : CollabIntegrationData
	{
		[JsonProperty("integrationId")]
		public string IntegrationId { get; set; }

		[JsonProperty("iconUrl")]
		public string IconUrl { get; set; }

		[JsonProperty("limitInKB")]
		public int? LimitInKB { get; set; }

		[JsonProperty("limitMismatchingIntegrationName")]
		public string LimitMismatchingIntegrationName { get; set; }
	}
}
