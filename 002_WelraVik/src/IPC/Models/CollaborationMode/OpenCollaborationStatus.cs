/*
 * Lists the steps reported while opening collaboration, numbered 0 to 6. ProcessCompleted is zero
 * and so the default.
 */
namespace WelraVik.IPC.Models.CollaborationMode
{
	public enum OpenCollaborationStatus
	{
		ProcessCompleted = 0,
		FileIsLocked = 1,
		FileHasPendingChanges = 2,
		FileIsInDownload = 3,
		FileIsInUpload = 4,
		UrlError = 5,
		NoInternet = 6,
	}
}
