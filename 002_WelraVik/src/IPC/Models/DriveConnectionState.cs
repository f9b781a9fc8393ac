namespace WelraVik.IPC.Models
{
	/// <summary>
	/// Connection state of a drive, including turbo, mass configuration and smart cache variants.
	/// </summary>
	public enum DriveConnectionState
	{
		NotConnected,
		Connected,
		TurboConnected,
		TurboConnectedOffline,
		MassConfigurationDriveDisconnected,
		MassConfigurationDriveConnected,
		MassConfigurationDriveTurboOffline,
		MassConfigurationDriveTurboConnected,
		SmartCacheConnected,
		SmartCacheDisconnected,
		/// <summary>
		/// A state not known yet, and a drive no longer tied to its account; last, so the numbers
		/// above keep their values.
		/// </summary>
		Unknown,
		Disassociated
	}
}
