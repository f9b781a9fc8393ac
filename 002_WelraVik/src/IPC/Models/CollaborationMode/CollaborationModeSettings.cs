using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// Reply of getCollabSettings: the collaboration settings of every drive, keyed by drive id.
	/// </summary>
	public class CollaborationModeSettings
	{
		[JsonProperty("drivesSettings")]
		public Dictionary<string, CollaborationDriveSettings> DrivesSettings { get; set; }
	}
}
