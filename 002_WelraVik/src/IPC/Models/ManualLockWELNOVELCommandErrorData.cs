/*
 * Reads a numeric JSON "errorCode" into an int; an absent key gives 0.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	public class ManualLockWELNOVELCommandErrorData
	{
		[JsonProperty("errorCode")]
		public int ErrorCode { get; set; }
	}
}
