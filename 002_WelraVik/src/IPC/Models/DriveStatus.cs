/*
 * Lists drive states counted up from Unknown = -2, so Unmounted is 0 and therefore the default.
 */
namespace WelraVik.IPC.Models
{
	public enum DriveStatus
	{
		Unknown = -2,
		Added,
		Unmounted,
		Mounted,
		Removing,
		Wiped,
		Connecting,
		Disconnecting = 100
	}
}
