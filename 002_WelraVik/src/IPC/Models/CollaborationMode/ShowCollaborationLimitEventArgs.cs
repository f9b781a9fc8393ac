using WelraVik.IPC.Models.CollaborationMode.Limitations;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// A limit stops collaboration on a document; LimitationData tells which one.
	/// </summary>
	public class ShowCollaborationLimitEventArgs : CollaborationEventArgsBase
	{
		[JsonProperty("isSessionActive")]
		public bool IsSessionActive { get; set; }

		[JsonProperty("limitationData")]
		public LimitationData LimitationData { get; set; }

		/// <summary>
		/// Who runs the session, when one is active.
		/// </summary>
		[JsonProperty("fullName")]
		public string FullName { get; set; }

		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("isFromContextMenu")]
		public bool IsFromContextMenu { get; set; }

		[JsonProperty("isSelfCollab")]
		public bool IsSelfCollab { get; set; }
	}
}
