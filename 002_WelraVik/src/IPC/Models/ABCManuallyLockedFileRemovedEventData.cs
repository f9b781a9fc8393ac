/*
 * Maps three camelCase JSON keys to string properties: a domain, a user name and a cloud path. Any
 * key missing from the JSON leaves its property null.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	public class ABCManuallyLockedFileRemovedEventData
	{
		[JsonProperty(PropertyName = "actualCysavikDomain")]
		public string ActualCysavikDomain { get; set; }

		[JsonProperty(PropertyName = "username")]
		public string Username { get; set; }

		[JsonProperty(PropertyName = "cloudPath")]
		public string CloudPath { get; set; }
	}
}
