/*
 * Lists the results a sync can report, numbered in order from Success at 0. Inserting a member
 * shifts every later value; InProgress is currently 22.
 */
namespace WelraVik.IPC.Models
{
	public enum SyncStatus
	{
		Success,
		Unauthorized,
		NetworkError,
		ServerError,
		ConnectionError,
		NoSnapshot,
		NoFreeSpace,
		InsufficientDiskSpace,
		LowDiskSpace,
		SyncInterrupted,
		SyncStopped,
		Error,
		SyncTerminated,
		CertificateError,
		SetupIncomplete,
		TooManyFiles,
		MemoryError,
		MissingRoot,
		HttpError,
		ServerBusy,
		ProxyError,
		SyncDisabled,
		InProgress,
	}
}
