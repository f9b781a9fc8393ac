/*
 * Marks whether a shared item is a file or a folder. File is zero.
 */
namespace WelraVik.IPC.Models.Share
{
	public enum ShareType
	{
		File,
		Folder,
	}
}
