using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NLog;
using WelraVik.IPC;
using WelraVik.Utils;

namespace WelraVik.application.Home
{
    /// <summary>
    /// One file Core uploaded lately: its drive, its cloud path and when, as Core's online
    /// timestamp ("yyyy-MM-dd HH:mm:ss").
    /// </summary>
    public class RecentUpload
    {
        [JsonProperty(PropertyName = "driveID")]
        public string DriveID { get; set; }

        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        [JsonProperty(PropertyName = "time")]
        public string Time { get; set; }
    }

    /// <summary>
    /// The uploads Core keeps across restarts, which the recent-activity list merges with the
    /// uploads seen since the program started.
    /// </summary>
    public static class RecentFilesUtils
    {
        private const string CommandName = "getRecentUploads";

        private static readonly Logger Logger = LogHelper.GetLogger(nameof(RecentFilesUtils));

        /// <summary>
        /// Throws when Core cannot be asked or answers with an error, so the caller keeps no
        /// partial list.
        /// </summary>
        public static async Task<IEnumerable<RecentUpload>> GetRecentUploads()
        {
            var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName));
            if (!response.IsSuccess())
            {
                throw new InvalidOperationException($"{CommandName} failed: {response}");
            }

            var reply = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<List<RecentUpload>>>(response.ToString());
            if (reply == null || reply.ReturnCode != 0)
            {
                throw new InvalidOperationException($"{CommandName} returned code {reply?.ReturnCode}");
            }

            Logger.Debug($"{CommandName}: {reply.Data?.Count ?? 0} uploads");
            return reply.Data ?? new List<RecentUpload>();
        }
    }
}
