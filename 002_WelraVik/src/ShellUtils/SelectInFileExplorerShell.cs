/*
 * Opens an Explorer window on the folder that holds a path and selects that item, running the
 * shell calls on a thread-pool task so the caller does not wait.
 */
using WelraVik.application.Utils;
using WelraVik.Utils;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace WelraVik.ShellUtils
{
	public class SelectInFileExplorerShell : ISelectInFileExplorer
	{
		public void SelectInFileExplorer(string fullPath)
		{
			if(string.IsNullOrEmpty(fullPath))
			{
				throw new ArgumentNullException(nameof(fullPath));
			}

			Task.Run(() =>
			{
				// we need the full path (not just directory) to open the folder and select our file
				fullPath = Path.GetFullPath(fullPath);

				// A zero identifier list means nothing is opened; otherwise ILFree releases it
				// even when the HRESULT check throws.
				var folderIdentifier = Win32Calls.ILCreateFromPathW(fullPath);
				if (folderIdentifier != IntPtr.Zero)
				{
					try
					{
						Marshal.ThrowExceptionForHR(
							Win32Calls.SHOpenFolderAndSelectItems(
								folderIdentifier,
								0,
								IntPtr.Zero,
								0));
					}
					finally
					{
						Win32Calls.ILFree(folderIdentifier);
					}
				}
			});
		}
	}
}
