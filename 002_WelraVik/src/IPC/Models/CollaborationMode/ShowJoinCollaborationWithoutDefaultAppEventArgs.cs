using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// Offers to join a running session when no default integration is set.
	/// </summary>
	public class ShowJoinCollaborationWithoutDefaultAppEventArgs : ShowStartCollaborationWithoutDefaultAppEventArgs
	{
		[JsonProperty("fullName")]
		public string FullName { get; set; }

		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("isSelfCollab")]
		public bool IsSelfCollab { get; set; }
	}
}
