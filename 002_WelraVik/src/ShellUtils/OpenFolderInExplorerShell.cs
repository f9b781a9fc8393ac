/*
 * Lazily created singleton that opens a path with the shell "open" verb, adding a trailing
 * backslash first so the path is treated as a folder. ShellExecute failures are logged with the
 * return code and last Win32 error. Exceptions are logged as warnings and do not leave Open.
 */
using WelraVik.application.Utils;
using WelraVik.Utils;
using NLog;
using System;
using System.Runtime.InteropServices;

namespace WelraVik.ShellUtils
{
	public class OpenFolderInExplorerShell : IOpenFolderInExplorer
	{
		private static volatile OpenFolderInExplorerShell _mInstance;
		private static object _mSyncRoot = new Object();
		private const int ShellExecuteErrorThreshold = 32;

		public static OpenFolderInExplorerShell Instance
		{
			get
			{
				// Double-checked locking: the volatile field and the second check inside the lock
				// make racing threads share one instance.
				if (_mInstance == null)
				{
					lock (_mSyncRoot)
					{
						if (_mInstance == null)
						{
							_mInstance = new OpenFolderInExplorerShell();
						}
					}
				}
				return _mInstance;
			}
		}

		readonly Logger _mLogger;

		private OpenFolderInExplorerShell()
		{
			_mLogger = LogHelper.GetLogger("OpenFolderInExplorerShell");
		}

		public void Open(string path)
		{
			try
			{
				if (!IsPathToExplorer(path))
				{
					MakePathToExplorer(ref path);
				}

				_mLogger.Info(string.Format("{0}(\"{1}\");", LogHelper.GetMethodName(), path));
				
				var result = Win32Calls.ShellExecute(IntPtr.Zero, "open", path, null, null, ShowCommands.SW_SHOWDEFAULT);
				// ShellExecute returns a value above 32 on success; 32 or below is an error code.
				if ((int)result <= ShellExecuteErrorThreshold)
				{
					var lastError = Marshal.GetLastWin32Error();
					_mLogger.Error(string.Format("{0} - ShellExecute failed with code {1} and GetLastError {2} for path: \"{3}\"",
						LogHelper.GetMethodName(), (int)result, lastError, path));
				}
			}
			catch(Exception ex)
			{
				_mLogger.Warn($"{LogHelper.GetMethodName()} : {ex}");
			}
		}

		private void MakePathToExplorer(ref string path)
		{
			path = path + "\\";
		}

		private bool IsPathToExplorer(string path)
		{
			return path.EndsWith("\\");
		}
	}
}
