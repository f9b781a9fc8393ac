/*
 * Maps the JSON key "mode" to a string, which stays null if the key is absent.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	public class AppModeChangedEventArgs
	{
		[JsonProperty(PropertyName = "mode")]
		public string Mode { get; set; }
	}
}
