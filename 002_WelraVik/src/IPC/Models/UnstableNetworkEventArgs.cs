/*
 * Wraps a WarningState read from the JSON key "warningState".
 */
using Newtonsoft.Json;
using WelraVik.application.Notifications.Model;

namespace WelraVik.IPC.Models
{
	public class UnstableNetworkEventArgs
	{
		[JsonProperty("warningState")]
		public WarningState WarningState { get; set; }
	}
}
