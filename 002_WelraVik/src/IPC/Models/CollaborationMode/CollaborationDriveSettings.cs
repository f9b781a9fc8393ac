using System.Collections.Generic;
using WelraVik.application.CollaborationMode.Models;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// One drive's collaboration settings: a policy per application, the preferred integration
	/// among the available ones, and what the administrator fixed.
	/// </summary>
	public class CollaborationDriveSettings
	{
		[JsonProperty("settings")]
		public List<CollaborationModeApplicationSettings> Settings { get; set; }

		/// <summary>
		/// An empty one (see CollabIntegrationData.isEmpty) means no integration is preferred.
		/// </summary>
		[JsonProperty("preferredIntegration")]
		public CollabIntegrationData PreferredIntegration { get; set; }

		[JsonProperty("isPreferredNotSet")]
		public bool IsPreferredNotSet { get; set; }

		[JsonProperty("availableIntegrations")]
		public List<CollabIntegrationData> AvailableIntegrations { get; set; }

		[JsonProperty("isIntegrationSetByAdmin")]
		public bool IsIntegrationSetByAdmin { get; set; }

		[JsonProperty("userCanOverwrite")]
		public UserCanOverwriteCollaborationPolicy UserCanOverwrite { get; set; }
	}

	/// <summary>
	/// The form updateCollabSettings takes: one drive's settings tagged with the drive's id.
	/// </summary>
	public class CollaborationDriveSettingsWithDriveId : CollaborationDriveSettings
	{
		/// <summary>
		/// Copies the settings' members; the lists are shared, not copied.
		/// </summary>
		public CollaborationDriveSettingsWithDriveId(CollaborationDriveSettings settings)
		{
			Settings = settings.Settings;
			PreferredIntegration = settings.PreferredIntegration;
			IsPreferredNotSet = settings.IsPreferredNotSet;
			AvailableIntegrations = settings.AvailableIntegrations;
			IsIntegrationSetByAdmin = settings.IsIntegrationSetByAdmin;
			UserCanOverwrite = settings.UserCanOverwrite;
		}

		[JsonProperty("driveId")]
		public string DriveId { get; set; }
	}
}
