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
		SmartCacheDisconnected
	}
}
