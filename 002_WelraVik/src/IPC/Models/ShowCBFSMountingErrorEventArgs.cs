/*
 * Carries only a drive ID, read from the JSON key "driveID".
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	public class ShowCBFSMountingErrorEventArgs
	{
		[JsonProperty("driveID")]
		public string DriveID { get; set; }
	}
}
