using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace WelraVik.IPC
{
    /// <summary>
    /// Single Core commands sent straight from the UI, each read back from its reply's Data.
    /// </summary>
    public static partial class WELNOVELCommands
    {
        private static readonly Logger Logger = LogHelper.GetLogger(nameof(WELNOVELCommands));

        /// <summary>
        /// Throws when the folders cannot be read, so a caller caching them stores nothing.
        /// </summary>
        public static async Task<List<ConnectedFolderData>> GetConnectedFolders(Drive drive, bool details)
        {
            var reply = await Send<List<ConnectedFolderData>>("getConnectedFolders",
                new JObject(new JProperty("driveId", drive.DriveId), new JProperty("details", details)));
            return reply?.Data ?? throw new InvalidOperationException("Could not read the connected folders of drive " + drive.DriveId);
        }

        /// <summary>
        /// One page of skipped paths, by drive id; empty when the page cannot be read.
        /// </summary>
        public static async Task<Dictionary<string, List<SkippedPath>>> GetSkippedPaths(SkippedPathsParams parameters) =>
            (await Send<Dictionary<string, List<SkippedPath>>>("getSkippedPaths", JObject.FromObject(parameters)))?.Data
            ?? new Dictionary<string, List<SkippedPath>>();

        public static async Task<List<OnlineSkip>> GetOnlineSkips(JObject parameters = null) =>
            (await Send<List<OnlineSkip>>("getOnlineSkips", parameters))?.Data ?? new List<OnlineSkip>();

        /// <summary>
        /// mode is "offline", "online" or "online_forced".
        /// </summary>
        public static Task SetAppMode(string mode, string param) =>
            Send<JToken>("setAppMode", new JObject(new JProperty("mode", mode), new JProperty("param", param)));

        /// <summary>
        /// False also when Core cannot be asked.
        /// </summary>
        public static async Task<bool> IsNetworkAvailable(JObject parameters = null) =>
            (await Send<bool>("isNetworkAvailable", parameters))?.Data ?? false;

        public static Task RestartDiscovery(Drive drive) => Send<JToken>("restartDiscovery", DriveParameters(drive));

        public static async Task<bool> ConnectTurboDevice(Drive drive, string deviceName)
        {
            var parameters = DriveParameters(drive);
            parameters.Add("deviceName", deviceName);
            return await Send<JToken>("connectTurboDevice", parameters) != null;
        }

        public static async Task<bool> DisconnectTurboDevice(Drive drive) =>
            await Send<JToken>("disconnectTurboDevice", DriveParameters(drive)) != null;

        /// <summary>
        /// Details stay unset when they cannot be read.
        /// </summary>
        public static async Task<TurboDiscoveryDetails> GetDiscoveryDetails(Drive drive) =>
            (await Send<TurboDiscoveryDetails>("getDiscoveryDetails", DriveParameters(drive)))?.Data ?? new TurboDiscoveryDetails();

        public static async Task<List<string>> GetAvailableDriveLetters(bool unusedOnly) =>
            (await Send<List<string>>("getAvailableDriveLetters", new JObject(new JProperty("unusedOnly", unusedOnly))))?.Data
            ?? new List<string>();

        /// <summary>
        /// Invalid also when Core cannot be asked.
        /// </summary>
        public static async Task<VerifyMountPathResult> VerifyMountPath(string driveId, string mountPoint) =>
            (await Send<VerifyMountPathResult>("verifyMountPath",
                new JObject(new JProperty("driveId", driveId), new JProperty("mountPoint", mountPoint))))?.Data
            ?? new VerifyMountPathResult();

        public static async Task<bool> GetShowSsoDialog() => (await Send<bool>("getShowSsoDialog", null))?.Data ?? false;

        public static async Task<int> GetOnlineUploadCountforDrive(Drive drive) =>
            (await Send<int>("getOnlineUploadCountForDrive", DriveParameters(drive)))?.Data ?? 0;

        /// <summary>
        /// Null when the activity cannot be read.
        /// </summary>
        public static async Task<RecentActivityData> GetRecentActivity(Drive drive, string pathPrefix)
        {
            var parameters = DriveParameters(drive);
            parameters.Add("pathPrefix", pathPrefix);
            return (await Send<RecentActivityData>("getRecentActivity", parameters))?.Data;
        }

        public static Task ResolveStashedPath(StashedPathAction action) =>
            Send<JToken>("resolveStashedPath", JObject.FromObject(action));

        /// <summary>
        /// Version and TargetType stay null when they cannot be read.
        /// </summary>
        internal static async Task<VersionData> GetVersionData() =>
            (await Send<VersionData>("getVersionData", null))?.Data ?? new VersionData();

        /// <summary>
        /// Sent as an array, like subscribeOfflineFolders.
        /// </summary>
        internal static Task UnsubscribeOfflineFolders(List<UnSubscribeFolder> folders) =>
            Send<JToken>("unsubscribeOfflineFolders", JArray.FromObject(folders));

        private static JObject DriveParameters(Drive drive) => new JObject(new JProperty("driveId", drive.DriveId));

        /// <summary>
        /// Null when exiting, when the pipe fails, or when the reply is unreadable or carries a
        /// non-zero ReturnCode; each failure is logged.
        /// </summary>
        private static async Task<WELNOVELCommandReturn<T>> Send<T>(string cmd, JToken parameters)
        {
            if (Exiting)
            {
                return null;
            }

            try
            {
                var response = await PipeCmdHelper.ExecuteSingleCommandAsync(BuildCmd(cmd, parameters));
                if (!response.IsSuccess())
                {
                    Logger.Error($"{cmd} failed: {response}");
                    return null;
                }

                var reply = JsonConvert.DeserializeObject<WELNOVELCommandReturn<T>>(response.ToString());
                if (reply?.ReturnCode != 0)
                {
                    Logger.Error($"{cmd} returned code {reply?.ReturnCode}");
                    return null;
                }

                return reply;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"{cmd} failed");
                return null;
            }
        }
    }
}
