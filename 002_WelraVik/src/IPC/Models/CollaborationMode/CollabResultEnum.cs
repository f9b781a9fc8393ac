/*
 * Enumerates the outcomes of a collaboration request, with explicit values from 0 to 20. Unknown
 * is 0, so an unset field reads as Unknown and not as Success.
 */
namespace WelraVik.IPC.Models.CollaborationMode
{
	public enum CollabResultEnum
	{
		Unknown = 0,
		Success = 1,
		InvalidPintStatus = 2,
		WopiServiceInvalidStatusCode = 3,
		NoIntegrationsForFile = 4,
		NonWopiDefaultIntegration = 5,
		LackOfPermissions = 6,
		NoFileOnCloud = 7,
		FileNotCreatedYet = 8,
		AppInOfflineMode = 9,
		NoInternet = 10,
		LimitationEncountered = 11,
		FileIsSelfLocked = 12,
		FileIsLocked = 13,
		SyncInProgress = 14,
		FileIsInDownload = 15,
		FileIsInUpload = 16,
		UrlError = 17,
		FileSkipped = 18,
		ExtensionNotSupported = 19,
		SCDACoEditDisabled = 20,
	}
}
