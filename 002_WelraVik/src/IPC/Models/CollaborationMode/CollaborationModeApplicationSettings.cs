using WelraVik.application.CollaborationMode.Models;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// The collaboration policy of one application, named by its process (e.g. "winword.exe").
	/// The policy travels as its number: never 0, ask 1, always 2.
	/// </summary>
	public class CollaborationModeApplicationSettings
	{
		[JsonProperty("processName")]
		public string ProcessName { get; set; }

		[JsonProperty("policyId")]
		public CollaborationPolicy PolicyId { get; set; }
	}
}
