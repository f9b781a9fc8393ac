/*
 * Sets up NLog once, on the first write, with one rolling file in a per-user logs folder and a
 * minimum level read from the user registry, then logs through one named logger. Setup also routes
 * System.Diagnostics.Trace into NLog, so Trace.WriteLine calls made elsewhere reach the same file
 * once logging has started. The log folder comes from registry settings with fallbacks under
 * LocalAppData, and a machine-wide storage folder inside the profiles, Windows or Program Files
 * folders is not used. Failed registry or known-folder lookups fall back to defaults.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using NLog;
using NLog.Config;
using NLog.Targets;
using NLog.Targets.Wrappers;

namespace evvelor.Utils
{
    internal static class CliLogFile
    {
        private const string UserRegistryKey = @"HKEY_CURRENT_USER\Software\Cysavik\Cysavik Drive";
        private const string LogLevelValue = "support.log.level";
        /// <summary>
        /// Each line starts with UTC time, then local time followed by the UTC offset rebuilt from
        /// zzz without its colon (+02:00 becomes +0200), then padded process and thread ids, the
        /// level and the logger name.
        /// </summary>
        private const string Layout =
            "- ${date:universalTime=True:format=yyyy-MM-dd HH\\:mm\\:ss.fff} UTC" +
            " (${date:universalTime=False:format=yyyy-MM-dd HH\\:mm\\:ss.fff} UTC" +
            "${substring:inner=${date:universalTime=False:format=zzz}:length=3}${substring:inner=${date:universalTime=False:format=zzz}:start=4:length=2})" +
            " [${processid:padding=6}:${threadid:padding=3}]${level:padding=8}: ${logger}: ${message}";

        /// <summary>
        /// Checked in this order by ReadMachineString; the first non-empty string wins.
        /// </summary>
        private static readonly string[] MachineRegistryKeys =
        {
            @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Cysavik\Cysavik Drive",
            @"HKEY_LOCAL_MACHINE\SOFTWARE\Cysavik\Cysavik Drive"
        };

        private static readonly object InitLock = new();
        /// <summary>
        /// Volatile so a thread that sees a non-null logger also sees it fully configured, which
        /// the unlocked first check in EnsureInitialized relies on.
        /// </summary>
        private static volatile Logger _logger;

        [DllImport("shell32.dll")]
        private static extern int SHGetKnownFolderPath(
            [MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr pszPath);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Write(string level, string message)
        {
            EnsureInitialized();
            _logger.Log(LogLevel.FromString(level), message);
        }

        private static void EnsureInitialized()
        {
            // Double-checked locking: the fast path skips the lock once the logger is set. The
            // check inside the lock stops a second thread from building a second configuration.
            if (_logger != null)
            {
                return;
            }
            lock (InitLock)
            {
                if (_logger != null)
                {
                    return;
                }

                var folder = ResolveLogFolder();
                // Rolls over above 5 MiB (5 * 1024 * 1024 = 5242880 bytes) into numbered
                // evvelor-N.log archives, keeping at most 5. The file is reopened for each write,
                // and ConcurrentWrites lets several CLI processes append to it.
                var fileTarget = new FileTarget
                {
                    Name = "cli_file",
                    Layout = Layout,
                    FileName = Path.Combine(folder, "evvelor.log"),
                    ArchiveFileName = Path.Combine(folder, "evvelor-{#}.log"),
                    ArchiveAboveSize = 5L * 1024 * 1024,
                    MaxArchiveFiles = 5,
                    ArchiveNumbering = ArchiveNumberingMode.Sequence,
                    ConcurrentWrites = true,
                    KeepFileOpen = false,
                    CreateDirs = true,
                    Encoding = Encoding.UTF8
                };

                var config = new LoggingConfiguration();
                config.AddTarget(fileTarget.Name, fileTarget);
                // The rule covers every logger from GetLogLevel's minimum upward. Writes go
                // through a wrapper that retries a failed write up to 3 times, 100 ms apart.
                config.LoggingRules.Add(new LoggingRule(
                    "*",
                    GetLogLevel(),
                    new RetryingTargetWrapper(fileTarget, 3, 100)));
                // Replaces NLog's global configuration for the whole process.
                LogManager.Configuration = config;

                var traceListener = new NLog.NLogTraceListener
                {
                    Name = "NLog",
                    DefaultLogLevel = LogLevel.Debug
                };
                // Trace messages are logged at Debug, so they reach the file only when the
                // configured level is Debug.
                System.Diagnostics.Trace.Listeners.Add(traceListener);

                var logger = LogManager.GetLogger("evvelor");
                logger.Info($"evvelor {typeof(CliLogFile).Assembly.GetName().Version} started.");
                // Assigned last, after the startup line, so the fast path never hands out a logger
                // before the configuration is in place.
                _logger = logger;
            }
        }

        private static LogLevel GetLogLevel()
        {
            // The value is used only when it is stored as an int (DWORD); a missing value, another
            // type or an unlisted number gives Info. For example, 2 gives Warn and 80 gives Debug.
            var value = ReadRegistry(UserRegistryKey, LogLevelValue) as int?;
            return value switch
            {
                0 => LogLevel.Off,
                1 => LogLevel.Error,
                2 => LogLevel.Warn,
                80 => LogLevel.Debug,
                _ => LogLevel.Info,
            };
        }

        /// <summary>Support VDI uses LocalAppData\Cysavik Connect; otherwise the per-user
        /// CysavikDataStorageDirUser, then the machine CysavikDataStorageDir with the user name
        /// appended (LocalAppData\Cysavik Connect when it points into a protected folder),
        /// else LocalAppData\CysavikDrive.</summary>
        private static string ResolveLogFolder()
        {
            var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (ReadMachineString("SupportVDI") == "1")
            {
                return Path.Combine(localAppData, "Cysavik Connect", "logs");
            }

            // The default and both overrides are joined with backslashes by string concatenation,
            // not Path.Combine.
            var dataFolder = localAppData + @"\CysavikDrive";
            if (ReadRegistry(UserRegistryKey, "CysavikDataStorageDirUser") is string userDir && !string.IsNullOrEmpty(userDir))
            {
                dataFolder = userDir;
            }
            else if (ReadMachineString("CysavikDataStorageDir") is string machineDir && !string.IsNullOrEmpty(machineDir))
            {
                // The user name is appended with no separator, so a machine directory of D:\Data\
                // with user name U gives D:\Data\U.
                dataFolder = IsForbiddenStorageDir(machineDir)
                    ? localAppData + @"\Cysavik Connect"
                    : machineDir + Environment.UserName;
            }
            // Trailing backslashes are trimmed so Path.Combine puts a single separator before
            // logs.
            return Path.Combine(dataFolder.TrimEnd('\\'), "logs");
        }

        private static object ReadRegistry(string keyName, string valueName)
        {
            try
            {
                // GetValue gives null when the key does not exist and the null default when the
                // value is absent. Exceptions such as access errors are caught and also give null.
                return Microsoft.Win32.Registry.GetValue(keyName, valueName, null);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Machine values are read from HKLM WOW6432Node first, then from the native key.</summary>
        private static string ReadMachineString(string valueName)
        {
            foreach (var key in MachineRegistryKeys)
            {
                // Only non-empty strings count, so an empty or non-string value under the first
                // key lets the second key decide.
                if (ReadRegistry(key, valueName) is string value && !string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// A prefix match that ignores case, so any path under a listed folder counts. An empty
        /// entry from a failed lookup is skipped, because otherwise it would match every path.
        /// </summary>
        private static bool IsForbiddenStorageDir(string dir)
        {
            foreach (var forbidden in new[]
                     {
                         GetUserProfilesPath(),
                         Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                         Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                     })
            {
                if (!string.IsNullOrEmpty(forbidden) &&
                    dir.StartsWith(forbidden, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static string GetUserProfilesPath()
        {
            // The known-folder id and flag value are passed as they stand. On success the shell
            // allocates the path string, which is copied and then freed with FreeCoTaskMem; a
            // non-zero result gives an empty path.
            var userProfilesGuid = new Guid("0762D272-C50A-4BB0-A382-697DCD729B80");
            try
            {
                if (SHGetKnownFolderPath(userProfilesGuid, 1024u, IntPtr.Zero, out IntPtr pathPtr) == 0)
                {
                    var result = Marshal.PtrToStringUni(pathPtr);
                    Marshal.FreeCoTaskMem(pathPtr);
                    return result;
                }
            }
            catch (Exception)
            {
                // Fall through to an empty path which matches nothing.
            }
            return string.Empty;
        }
    }
}
