/*
 * Two JSON flags describe an unlock result; absent keys deserialize as false.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	public class UnlockPathResult
	{
		[JsonProperty(PropertyName = "success")]
		public bool Success { get; set; }

		[JsonProperty(PropertyName = "forbidden")]
		public bool Forbidden { get; set; }
	}
}
