/*
 * Lists two sync states. InProgress is zero and therefore the default.
 */
namespace WelraVik.IPC.Models
{
	public enum SyncState
	{
		InProgress = 0,
		Idle = 1,
	}
}
