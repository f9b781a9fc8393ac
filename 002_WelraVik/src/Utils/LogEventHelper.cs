using System;
using System.Collections.Generic;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.Utils
{
    /// <summary>
    /// Writes usage events (what the user did or saw, and failures worth counting) to the log,
    /// one line each under the logger "UsageEvent": category, action, drive and the event's
    /// data as JSON, e.g. "SCDA/clear_cache_confirmed drive=d1 {"reason":"x"}".
    /// </summary>
    internal static class LogEventHelper
    {
        private const string LoggerName = "UsageEvent";

        /// <summary>
        /// The log is written in the background; waitForWrite blocks the caller, at most for
        /// timeout (one second when not given), until the event is in the log file, for events
        /// logged just before the process ends or restarts.
        /// </summary>
        public static void LogEvent(string category, string action, string driveId = null, JObject data = null,
            TimeSpan? timeout = null, bool waitForWrite = false)
        {
            string driveText = string.IsNullOrEmpty(driveId) ? string.Empty : $" drive={driveId}";
            string dataText = data == null ? string.Empty : " " + JsonUtils.RedactJson(data.ToString(Formatting.None));
            LogHelper.GetLogger(LoggerName).Info($"{category}/{action}{driveText}{dataText}");

            if (waitForWrite)
            {
                LogManager.Flush(timeout ?? TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>
        /// A failed check of the installed files: the reason, how many files were checked and
        /// failed, and details of the failed ones.
        /// </summary>
        public static void LogIntegrityCheckEvent(string reason, int checkedCount, int invalidCount,
            Dictionary<string, InvalidFileInfo> invalidFiles)
        {
            LogEvent("integrity_check", "check_failed", null, new JObject(
                new JProperty("reason", reason),
                new JProperty("checked_count", checkedCount),
                new JProperty("invalid_count", invalidCount),
                new JProperty("invalid_files", JObject.FromObject(invalidFiles))));
        }

        /// <summary>
        /// A click on a row of the recent-activity list: target is what was clicked ("item",
        /// "folder" or "share"), index the row.
        /// </summary>
        public static void LogRecentsClickedEvent(string driveId, string target, int index)
        {
            LogEvent("recents", "clicked_" + target, driveId, new JObject(new JProperty("index", index)));
        }

        /// <summary>
        /// A click on a search result; searchHash tells the searches apart without their text.
        /// </summary>
        public static void LogSearchClickedEvent(string driveId, string target, int index, string searchHash)
        {
            LogEvent("search", "clicked_" + target, driveId, new JObject(
                new JProperty("index", index),
                new JProperty("search_hash", searchHash)));
        }

        public static void LogOpenHomeTabEvent(string tab)
        {
            LogEvent("home", "tab_opened", null, new JObject(new JProperty("tab", tab)));
        }
    }
}
