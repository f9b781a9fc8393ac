/*
 * Lists the kinds of collaboration error dialog. DontSend is the first member, so it is value zero
 * and the default.
 */
namespace WelraVik.IPC.Models.CollaborationMode
{
	public enum CollabErrorDialogType
	{
		DontSend,
		Generic,
		NoStorage,
		StorageNotAuthenticated,
		FileIsSkipped,
		FileNotCreatedYet,
		NoFileOnCloud,
		NoPermissions,
		AppInOfflineMode,
		NoInternet,
		LimitationEncountered,
		FileIsSelfLocked,
		FileIsLocked,
		ExtensionNotSupported,
	}
}
