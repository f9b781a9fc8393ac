/*
 * Sets up NLog on demand and hands out loggers for the rest of the program. The first GetLogger
 * call creates the log folder and builds a configuration with one file target, wrapped for retries
 * and async writes. The minimum level of that target comes from a registry value, mapped to an
 * NLog level. SetLogLevel can later change the levels of the file rule at runtime.
 */
using NLog;
using NLog.Targets;
using NLog.Targets.Wrappers;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace WelraVik.Utils
{
    /// <summary>
    /// Simple wrapper over NLog logger providing a functionality that cannot be easily configured in configuration file (like daily file logging).
    /// </summary>
    internal class LogHelper
    {
        #region Private constants/fields

        private static readonly string FileTargetName = "file";
        private static readonly string DebugTargetName = "debug";
        private static readonly object InitLogLockObject = new object();
        private static readonly string LogLevelKey = "support.log.level";

        /// <summary>
        ///  https://github.com/NLog/NLog/wiki/Layouts
        /// </summary>
        private static readonly string Layout = "- ${date:universalTime=True:format=yyyy-MM-dd HH\\:mm\\:ss.fff} UTC (${date:universalTime=False:format=yyyy-MM-dd HH\\:mm\\:ss.fff} UTC${substring:inner=${date:universalTime=False:format=zzz}:length=3}${substring:inner=${date:universalTime=False:format=zzz}:start=4:length=2}) [${threadid:padding=8:padCharacter= }]${level:padding=8}: ${logger}: ${message}";

        /// <summary>
        /// Numeric values as stored in the registry under LogLevelKey. A stored number that matches
        /// none of these members falls to the default case in GetCysavikLogLevel and becomes Info.
        /// </summary>
        internal enum CysavikLogLevel
          {
            Disabled = 0,
            Error = 1,
            Warning = 2,
            GeneralAction = 3,
            Connectivity = 4,
            Info = 50,
            Debug = 80,
        }

        #endregion Private constants/fields

        #region Public static properties

        /// <summary>
        /// Reads the registry again on every call instead of the live rules, so a level set through
        /// SetLogLevel does not change this result.
        /// </summary>
        public static bool IsDebugLoggingEnabled => GetCysavikLogLevel() == LogLevel.Debug;

        #endregion Public static properties

        #region Private static properties

        /// <summary>
        /// A process running as system uses the machine-wide application data folder; any other
        /// process uses the per-user local folder.
        /// </summary>
        private static string AppDataPath
        {
            get
            {
                if (ProcessUtils.IsSystem)
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                }
                else
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                }
            }
        }

        #endregion Private static properties

        #region Public static methods

        /// <summary>
        /// Frame 0 is GetMethodName itself, so frame 1 is the method that called it, and its name
        /// is returned.
        /// </summary>
        public static string GetMethodName()
        {
            StackTrace trace = new StackTrace();
            StackFrame frame = trace.GetFrame(1);
            return frame.GetMethod().Name;
        }

        /// <summary>
        /// The compiler fills memberName with the calling member's name when the argument is left
        /// out, so calling this with no arguments returns the caller's name.
        /// </summary>
        public static string CallerMemberName([CallerMemberName] string memberName = "")
        {
            return memberName;
        }

        #endregion Public static methods

        #region Private static methods

        /// <summary>
        /// For a system process, LOCALAPPDATA is pointed at the machine-wide folder.
        /// Environment.SetEnvironmentVariable without a target changes only this process's
        /// environment, so later lookups of that variable in this process see the common folder.
        /// </summary>
        private static void InitLogFolder()
        {
            InitLogFolderWorker();

            if (ProcessUtils.IsSystem)
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", AppDataPath);
            }
        }

        private static void InitLogFolderWorker()
        {
            if (Directory.Exists(UCUtils.LogFolder))
            {
                return;
            }

            // The result of the create attempt is not checked here.
            FileSystemUtils.TryCreateDirectory(UCUtils.LogFolder);
        }

        /// <summary>
        /// Marks that InitLogger has run. It is tested once before taking the lock and again inside
        /// it, so only one thread builds the configuration.
        /// </summary>
        private static bool _mInitDone;

        private static void InitLogger()
        {
            if (_mInitDone)
            {
                return;
            }

            lock (InitLogLockObject)
            {
                if (_mInitDone)
                {
                    return;
                }

                // The flag is set before the rest of the block runs, so an exception further down
                // is not retried on later calls.
                _mInitDone = true;

                InitLogFolder();

                var config = new NLog.Config.LoggingConfiguration();

                AddFileLogger(config);

                // Assigning Configuration makes the new rules take effect. The banner is written
                // afterwards so that it reaches the file target.
                NLog.LogManager.Configuration = config;
                NLog.LogManager.GetLogger("LogHelper").Info("\r\n===============================================================================\r\n" +
                                                            "Loging Initialized" +
                                                            "\r\n===============================================================================");
            }
        }

        private static void AddFileLogger(NLog.Config.LoggingConfiguration config)
        {
            // https://github.com/NLog/NLog/wiki/File-target
            FileTarget fileTarget = new FileTarget();
            config.AddTarget(FileTargetName, fileTarget);
            fileTarget.Layout = Layout;
            // The live log is ec_ui.log in the log folder. Above 5,242,880 bytes (5 × 1024 × 1024)
            // it is archived to ec_ui-{#}.log with rolling numbering, keeping at most 19 archives.
            fileTarget.FileName = UCUtils.LogFolder + "/ec_ui.log";
            fileTarget.ArchiveAboveSize = 5242880;
            fileTarget.MaxArchiveFiles = 19;
            fileTarget.ArchiveFileName = UCUtils.LogFolder + "/ec_ui-{#}.log";
            fileTarget.ArchiveNumbering = ArchiveNumberingMode.Rolling;
            fileTarget.Name = FileTargetName;
            fileTarget.Encoding = System.Text.Encoding.UTF8;

            // Make it buffered, async, and retry failed writes (e.g. when switching networks)
            AsyncTargetWrapper buffered = new AsyncTargetWrapper(new RetryingTargetWrapper(fileTarget, 3, 100));

            var logLevel = GetCysavikLogLevel();

            // One rule matching every logger name sends events at logLevel and above to the async
            // wrapper. If the registry says Disabled, the level is Off and nothing reaches the
            // file.
            config.LoggingRules.Add(new NLog.Config.LoggingRule("*", logLevel, buffered));
        }

        /// <summary>
        /// Adds a debugger output target that receives all loggers at Debug and above, using the
        /// same layout as the file.
        /// </summary>
        private static void AddDebugLogger(NLog.Config.LoggingConfiguration config)
        {
            // https://github.com/NLog/NLog/wiki/Debugger-target
            DebuggerTarget debugTarget = new DebuggerTarget();
            debugTarget.Name = DebugTargetName;
            config.AddTarget(DebugTargetName, debugTarget);
            debugTarget.Layout = Layout;

            config.LoggingRules.Add(new NLog.Config.LoggingRule("*", LogLevel.Debug, debugTarget));
        }

        /// <summary>
        /// Reads LogLevelKey from the registry with Info as the default and converts it to an NLog
        /// level. For example, 2 gives Warning and then LogLevel.Warn, 80 gives LogLevel.Debug, and
        /// 7 falls to the default and gives Info. The unboxing cast expects the stored value to be
        /// boxed as the enum's underlying int.
        /// </summary>
        private static LogLevel GetCysavikLogLevel()
        {
            var defaultLevel = CysavikLogLevel.Info;
            RegHelper.TryGetValue(UCUtils.CysavikDriveRegistryPath, LogLevelKey, defaultLevel, out object value);
            if (value != null)
            {
                var accepted = (CysavikLogLevel)value;
                switch (accepted)
                {
                    case CysavikLogLevel.Disabled:
                        return LogLevel.Off;
                    case CysavikLogLevel.Error:
                        return LogLevel.Error;
                    case CysavikLogLevel.Warning:
                        return LogLevel.Warn;
                    case CysavikLogLevel.GeneralAction:
                    case CysavikLogLevel.Connectivity:
                        // map both to info level as it's far more than error-belonging log level.
                        return LogLevel.Info;
                    case CysavikLogLevel.Info:
                        return LogLevel.Info;
                    case CysavikLogLevel.Debug:
                        return LogLevel.Debug;
                    default:
                        break;
                }
            }
            return LogLevel.Info;
        }

        #endregion Private static methods

        #region Public static methods

        public static Logger GetLogger(string name)
        {
            // Configures NLog first so that the returned logger is bound to the file rule.
            InitLogger();

            return NLog.LogManager.GetLogger(name);
        }

        public static Logger GetLogger(string name, Type loggerType)
        {
            InitLogger();

            return NLog.LogManager.GetLogger(name, loggerType);
        }

        /// <summary>
        /// Walks every rule and changes levels only where a target's name equals FileTargetName.
        /// Levels below logLevel are disabled and the rest enabled. For example, Warn turns off
        /// Trace, Debug and Info and turns on Warn, Error and Fatal.
        /// </summary>
        public static void SetLogLevel(LogLevel logLevel)
        {
            var cfg = LogManager.Configuration;

            foreach (var rule in cfg.LoggingRules)
            {
                foreach (var target in rule.Targets)
                {
                    // We want to set the log level only for the file target.
                    // When the dump is sent to the server it is concatenated with the log
                    // and logging it to the debugger is not useful at all.
                    if (target.GetName() != FileTargetName)
                    {
                        continue;
                    }

                    // These two properties are mutually exclusive, so we need to use a loop to set them to the given values.
                    foreach (var logLevelFromEnum in LogLevel.AllLoggingLevels)
                    {
                        if (logLevelFromEnum < logLevel)
                        {
                            rule.DisableLoggingForLevel(logLevelFromEnum);
                        }
                        else
                        {
                            rule.EnableLoggingForLevel(logLevelFromEnum);
                        }
                    }
                }
            }

            // Loggers created earlier hold their own copy of the rule results, so they must be
            // refreshed to see the new levels.
            LogManager.ReconfigExistingLoggers();

            // The change is logged at the new level itself so that the message passes the new
            // filter.
            NLog.LogManager.GetLogger("LogHelper").Log(logLevel, $"Set log level to {logLevel}");
        }

        /// <summary>
        /// Logs a property value when settings (or default) values are loaded
        /// to ease debugging and checking the state that application is in.
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="value">The property value that will be logged</param>
        /// <param name="propertyName">The property name that will be logged automatically</param>
        public static void LogPropertyValue(Logger logger, object value, [CallerMemberName] string propertyName = null)
        {
            // A null logger skips logging. When propertyName is left out, the compiler fills it
            // with the calling property's name.
            logger?.Debug($"{propertyName} set to {value}");
        }

        #endregion Public static methods
    }
}
