using Newtonsoft.Json;

namespace WelraVik.IPC
{
	/// <summary>
	/// Encapsulates information sent from the engine to the UI on the current state of offline syncing.
	/// </summary>
	class OfflineSyncInfo
	{
		/// <summary>
		/// JSON names are fixed by the engine's wire format; renaming the property is fine,
		/// changing PropertyName breaks deserialization.
		/// </summary>
		[JsonProperty(PropertyName="remainingUploads")]
		public int RemainingUploads { get; set; }

		/// <summary>
		/// A field missing from the JSON leaves the count at zero.
		/// </summary>
		[JsonProperty(PropertyName = "skipCount")]
		public int SkipCount { get; set; }

		[JsonProperty(PropertyName="excludeCount")]
		public int ExcludeCount { get; set; }
	}
}
