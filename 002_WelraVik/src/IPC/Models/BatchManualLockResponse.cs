/*
 * Generic wrapper that deserializes a JSON "results" array into a list of T.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WelraVik.IPC.Models
{
	public class BatchManualLockResponse<T>
	{
		[JsonProperty(PropertyName = "results")]
		public List<T> Results { get; set; }
	}
}
