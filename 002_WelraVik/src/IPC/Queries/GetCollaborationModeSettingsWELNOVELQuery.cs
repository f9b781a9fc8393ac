/*
 * Fetches collaboration mode settings over the pipe and then serves them from an injected cache.
 * Get returns cached data when present; otherwise it checks the exit flag, sends getCollabSettings
 * with an empty JSON object and parses the reply. A nonzero return code, a null data payload or an
 * empty drive settings list is logged and returned as a failed result without touching the cache.
 */
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.Drives.Configurations.CollaborationMode.Queries;
using WelraVik.Cache;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json;
using NLog;

namespace WelraVik.IPC.Queries
{
    public class GetCollaborationModeSettingsWELNOVELQuery : IGetCollaborationModeSettingsQuery
    {
        private const string CommandName = "getCollabSettings";
        private readonly Logger _mLogger;
        private readonly ICache<CollaborationModeSettings> _mCache;

        public GetCollaborationModeSettingsWELNOVELQuery(ICache<CollaborationModeSettings> cache)
        {
            _mLogger = LogHelper.GetLogger(nameof(GetCollaborationModeSettingsWELNOVELQuery));
            _mCache = cache;
        }

        public async Task<Result<CollaborationModeSettings>> Get()
        {
            var settings = new CollaborationModeSettings();
            // This method does no age check, so whatever non-null value the cache holds is
            // returned as is.
            if (_mCache.Data != null)
            {
                return Result.Ok(_mCache.Data);
            }

            // return if WELNOVEL is exitting
            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("WELNOVELCommand is exiting.");
            }

            var cmd = WELNOVELCommands.BuildCmd(CommandName, "{ }");
            var response = await PipeCmdHelper.ExecuteSingleCommandAsync(cmd);

            if (response.ReturnCode != 0)
            {
                string err = "Failed to retreive data from getCollabSettings command.";
                _mLogger.Error(err);
                return Result.Fail(err);
            }

            var ret = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<CollaborationModeSettings>>(response.ToString());
            if (ret.Data == null)
            {
                string err = "Failed to parse data from getCollabSettings command.";
                _mLogger.Error(err);
                return Result.Fail(err);
            }
            // An empty drive list counts as a failure, so it is never cached and the next call
            // asks the pipe again.
            if (!ret.Data.DrivesSettings.Any())
            {
                string err = "Received empty data from getCollabSettings command.";
                _mLogger.Error(err);
                return Result.Fail(err);
            }
            if (ret.Data != null)
            {
                settings = ret.Data;
            }

            // Only reached with non-empty data, so this method only ever stores usable settings in
            // the cache.
            await _mCache.Set(settings);
            return Result.Ok(settings);
        }
    }
}
