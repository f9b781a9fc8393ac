/*
 * Pairs a locked path with a lock expiration time held as a long.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	public class ManuallyLockedFile
	{
		[JsonProperty(PropertyName = "path")]
		public string Path { get; set; }

		[JsonProperty(PropertyName = "lockExpirationTime")]
		public long LockExpirationTime { get; set; }
	}
}
