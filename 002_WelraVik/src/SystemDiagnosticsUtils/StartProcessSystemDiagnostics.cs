/*
 * Starts external processes and logs the outcome. The Process overload reports success as a bool,
 * while the ProcessStartInfo and file-name overloads log failures and return nothing. Each logs
 * the started process's name by looking it up again by Id.
 */
using WelraVik.application.Utils;
using WelraVik.Utils;
using NLog;
using System;
using System.Diagnostics;

namespace WelraVik.SystemDiagnosticsUtils
{
	public class StartProcessSystemDiagnostics : IStartProcess
	{
		readonly Logger _mLogger;

		public StartProcessSystemDiagnostics()
		{
			_mLogger = LogHelper.GetLogger("StartProcessSystemDiagnostics");
		}

		public bool StartProcess(System.Diagnostics.Process process)
		{
			if (process == null)
			{
				throw new ArgumentNullException(nameof(process));
			}

			try
			{
				process.Start();
				// GetProcessById throws when no process with that Id is running, so a process that
				// already exited takes the catch path and returns false.
				var runningProcess = Process.GetProcessById(process.Id);
				_mLogger.Info($"{LogHelper.GetMethodName()}: Started {runningProcess?.ProcessName} PID {process.Id}");
				return true;
			}
			catch (Exception ex)
			{
				_mLogger.Warn($"{LogHelper.GetMethodName()}: Starting process {process.StartInfo?.FileName} threw Exception {ex}");
				return false;
			}
		}

		public void StartProcess(ProcessStartInfo startInfo)
		{
			try
			{
				var process = System.Diagnostics.Process.Start(startInfo);
				// Process.Start returns null when no new process is started, for example when an
				// existing one is reused.
				if (process == null)
				{
					_mLogger.Warn($"{LogHelper.GetMethodName()}: Failed to Start process {startInfo?.FileName}");
					return;
				}
				var runningProcess = Process.GetProcessById(process.Id);
				_mLogger.Info($"{LogHelper.GetMethodName()}: Started {runningProcess?.ProcessName} PID {process.Id}");
			}
			catch (Exception ex)
			{
				_mLogger.Warn($"{LogHelper.GetMethodName()}: Starting process {startInfo?.FileName} threw Exception {ex}");
			}
		}

		public void StartProcess(string filename)
		{
			StartProcess(new ProcessStartInfo(filename));
		}
	}
}
