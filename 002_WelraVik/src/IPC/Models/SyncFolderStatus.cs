/*
 * Lists folder sync states. None is -1 and Excluded jumps to 8, which leaves 4 to 7 unnamed.
 */
namespace WelraVik.IPC.Models
{
	public enum SyncFolderStatus
	{
		None = -1,
		SyncError = 0,
		SyncInProgress = 1,
		Synced = 2,
		PartiallySynced = 3,
		Excluded = 8
	}
}
