namespace WelraVik.IPC.Models
{
	/// <summary>
	/// Health of a turbo device as the last discovery found it.
	/// </summary>
	public enum TurboDeviceStatus
	{
		Unknown,
		Healthy,
		Unhealthy,
		Unreachable,
		Offline,
		TurboVersionNotSupported,
	}
}
