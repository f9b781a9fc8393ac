using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	/// <summary>
	/// Reply of the mount path check: whether the path can be used, and the path as the service
	/// resolved it.
	/// </summary>
	public class VerifyMountPathResult
	{
		[JsonProperty(PropertyName = "isValid")]
		public bool IsValid { get; set; }

		[JsonProperty(PropertyName = "actualPath")]
		public string ActualPath { get; set; }
	}
}
