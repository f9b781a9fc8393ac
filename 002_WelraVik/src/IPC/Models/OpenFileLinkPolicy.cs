/*
 * Lists the choices for handling a file link. ASK comes first, so it is the default.
 */
namespace WelraVik.IPC.Models
{
	public enum OpenFileLinkPolicy
	{
		ASK,
		OPEN_FILE,
		SHOW_FOLDER
	}
}
