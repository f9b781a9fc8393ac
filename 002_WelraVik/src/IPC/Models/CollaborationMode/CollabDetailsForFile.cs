/*
 * Reads a collaboration result from the JSON key "error" and adds ShouldWaitForFile, which sorts
 * those results into two groups.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	public class CollabDetailsForFile
	{
		[JsonProperty("error")]
		public CollabResultEnum CollabResult { get; set; }
	}

	public static class CollabResultEnumExtensions
	{
		/// <summary>
		/// True only for NoFileOnCloud, FileIsInUpload and SyncInProgress; every other value gives
		/// false.
		/// </summary>
		public static bool ShouldWaitForFile(this CollabResultEnum collabResultEnum) =>
			collabResultEnum == CollabResultEnum.NoFileOnCloud ||
			collabResultEnum == CollabResultEnum.FileIsInUpload ||
			collabResultEnum == CollabResultEnum.SyncInProgress;
	}
}
