using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// Offers to join a running collaboration session, started by the person named here (the
	/// user themself when IsSelfCollab).
	/// </summary>
	public class ShowJoinCollaborationEventArgs : ShowStartCollaborationEventArgs
	{
		[JsonProperty("fullName")]
		public string FullName { get; set; }

		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("isSelfCollab")]
		public bool IsSelfCollab { get; set; }
	}
}
