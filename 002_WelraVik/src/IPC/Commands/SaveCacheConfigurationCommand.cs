/*
 * Saves the ABC cache configuration for a user's drive by sending the "saveCacheConfiguration"
 * command straight through PipeCmdHelper and reading back a typed configuration result. Execute
 * returns early while the shared WELNOVELCommands.Exiting flag is set. Otherwise it builds a flat
 * JSON parameter object, wraps it with WELNOVELCommands.BuildCmd and waits up to five minutes. A
 * zero return code hands the reply text to GetResponse for deserialization, while a non-zero code,
 * a failed parse or any exception yields one failure message naming the user, domain and drive
 * letter.
 */
using System;
using System.Threading.Tasks;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace WelraVik.IPC.Commands
{
    using System;
    using System.Threading.Tasks;

    using FluentResults;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    using NLog;

    /// <summary>
    ///     The Save Cache Configuration command.
    /// </summary>
    public class SaveCacheConfigurationCommand : ISaveCacheConfigurationCommand
    {
        /// <summary>
        ///     Command name.
        /// </summary>
        private const string CommandName = "saveCacheConfiguration";

        private Logger _mLogger;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SaveCacheConfigurationCommand" /> class.
        /// </summary>
        public SaveCacheConfigurationCommand()
        {
            _mLogger = WelraVik.Utils.LogHelper.GetLogger(nameof(SaveCacheConfigurationCommand));
        }

        /// <summary>
        ///     Executes the specified username.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="actualCysavikDomain">The actual cysavik domain.</param>
        /// <param name="driveLetter">The ABC drive letter.</param>
        /// <param name="evictionThreshold">The eviction threshold percentage.</param>
        /// <param name="updateExisting">If cache configuration already exist, update it.</param>
        public async Task<Result<Models.ABCCacheConfigurationResult>> Execute(
            string username,
            string actualCysavikDomain,
            string driveLetter,
            int evictionThreshold,
            bool updateExisting)
        {
            // Nothing is built or sent once the exit flag is set, and the returned message differs
            // from the one used for other failures.
            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("WELNOVELCommand is exiting.");
            }

            try
            {
                var commandParams = BuildCommandParameters(
                    username,
                    actualCysavikDomain,
                    driveLetter,
                    evictionThreshold,
                    updateExisting);

                var singleCommand = WELNOVELCommands.BuildCmd(
                    CommandName,
                    commandParams);

                // 60 * 5 gives 300 seconds, so the pipe call may wait five minutes, five times the
                // one-minute limit of the cache warming and shortcut commands.
                var timeoutInSecs = 60 * 5;
                
                var response = await PipeCmdHelper.ExecuteSingleCommandAsync(
                                   singleCommand,
                                   TimeSpan.FromSeconds(timeoutInSecs));

                if (response.ReturnCode != 0)
                {
                    return Result.Fail(
                    CreateErrorMessage(username, actualCysavikDomain, driveLetter));
                }
                else
                {
                    // Parse errors are logged inside GetResponse and then replaced by the generic
                    // message, so their detail reaches only the log.
                    var result = GetResponse(response.ToString());
                    return result.IsSuccess ? Result.Ok(result.Value) : Result.Fail<Models.ABCCacheConfigurationResult>(CreateErrorMessage(username, actualCysavikDomain, driveLetter));
                }
            }
            catch (Exception e)
            {
                _mLogger.Error(e);
                return Result.Fail<Models.ABCCacheConfigurationResult>(CreateErrorMessage(username, actualCysavikDomain, driveLetter));
            }
        }

        private JObject BuildCommandParameters(string username, string actualCysavikDomain, string driveLetter, int evictionThreshold, bool updateExisting)
        {
            // Values are sent as given, with no range check on evictionThreshold: driveLetter "X",
            // evictionThreshold 80 and updateExisting true become
            // "driveLetter":"X","evictionThreshold":80,"updateExisting":true next to the user and
            // domain.
            var commandParams = new JObject
                                {
                                    new JProperty("username", username),
                                    new JProperty("actualCysavikDomain", actualCysavikDomain),
                                    new JProperty("driveLetter", driveLetter),
                                    new JProperty("evictionThreshold", evictionThreshold),
                                    new JProperty("updateExisting", updateExisting)
                                };

            return commandParams;
        }

        private string CreateErrorMessage(string username, string actualCysavikDomain, string driveLetter)
        {
            // For user "user1", domain "corp" and drive "X" this reads "Failed to save cache
            // configuration. username: user1, actualCysavikDomain: corp, driveLetter: X."
            return
                $"Failed to save cache configuration. username: {username}, actualCysavikDomain: {actualCysavikDomain}, driveLetter: {driveLetter}.";
        }

        private Result<Models.ABCCacheConfigurationResult> GetResponse(string responseString)
        {
            try
            {
                // MissingMemberHandling.Ignore lets reply members without a matching property be
                // skipped instead of throwing, and the parsed Data member becomes the success
                // value.
                var deserializedResponse = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<Models.ABCCacheConfigurationResult>>(responseString, new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore
                });

                if (deserializedResponse != null)
                {
                    return Result.Ok(deserializedResponse.Data);
                }

                return Result.Fail("Failed to deserialize response");
            }
            catch (Exception e)
            {
                // Only the exception message is logged and returned; Execute keeps the failure but
                // not this text.
                _mLogger.Error(e.Message);
                return Result.Fail(e.Message);
            }
        }
    }
}
