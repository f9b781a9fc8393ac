/*
 * Carries the data for a collaboration error dialog: the error type, the drive, local and remote
 * paths, the lock owner's name and mail, and limitation data.
 */
using WelraVik.IPC.Models.CollaborationMode.Limitations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelraVik.IPC.Models.CollaborationMode
{
	public class ShowCollabErrorDialogCommandArgs
	{
		/// <summary>
		/// The converter reads and writes this enum by name rather than by number, and writes the
		/// names in camelCase.
		/// </summary>
		[JsonProperty("errorDialogType")]
		[JsonConverter(typeof(StringEnumConverter), true)]
		public CollabErrorDialogType Error { get; set; }

		[JsonProperty("driveID")]
		public string DriveID { get; set; }

		[JsonProperty("localFileNameWithPath")]
		public string LocalFileNameWithPath { get; set; }

		[JsonProperty("remotePath")]
		public string RemotePath { get; set; }

		[JsonProperty("lockOwnerName")]
		public string LockOwnerName { get; set; }

		/// <summary>
		/// The property is named LockOwnerEmail but maps to the JSON key lockOwnerMail.
		/// </summary>
		[JsonProperty("lockOwnerMail")]
		public string LockOwnerEmail { get; set; }

		[JsonProperty("limitationData")]
		public LimitationData LimitationData { get; set; }
	}
}
