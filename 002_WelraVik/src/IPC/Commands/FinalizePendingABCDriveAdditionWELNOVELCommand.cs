/*
 * Finalizes a pending ABC drive addition by sending the "finalizePendingABCDriveAddition" command
 * directly through PipeCmdHelper rather than a command base class, and turns the reply into a
 * typed result. Execute first checks the shared WELNOVELCommands.Exiting flag, then builds the
 * parameters, wraps them with WELNOVELCommands.BuildCmd and awaits the pipe call. A zero return
 * code leads to GetResponse, which deserializes the reply text and extracts its Data member. A
 * non-zero code, a deserialization failure or a thrown exception becomes a failure carrying one
 * user and domain message.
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
    using System.Resources;
    using System.Threading.Tasks;

    public class FinalizePendingABCDriveAdditionWELNOVELCommand : IFinalizePendingABCDriveAdditionWELNOVELCommand
    {
        /// <summary>
        ///     Command name.
        /// </summary>
        private const string CommandName = "finalizePendingABCDriveAddition";
        private Logger _mLogger;

        /// <summary>
        ///     Initializes a new instance of the <see cref="FinalizePendingABCDriveAdditionWELNOVELCommand" /> class.
        /// </summary>
        public FinalizePendingABCDriveAdditionWELNOVELCommand()
        {
            _mLogger = WelraVik.Utils.LogHelper.GetLogger(nameof(FinalizePendingABCDriveAdditionWELNOVELCommand));
        }

        /// <summary>
        ///     Executes the specified username.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="actualCysavikDomain">The actual cysavik domain.</param>
        /// <param name="saveSuccessful">If <c>true</c> the verification step shows the app normally, otherwise an error instead.</param>
        public async Task<Result<Models.FinalizePendingABCDriveAdditionResult>> Execute(
                        string username,
                        string actualCysavikDomain,
                        bool saveSuccessful)
        {
            // Checked before any parameters are built, so nothing is sent once shutdown has begun;
            // this failure has its own message rather than the user and domain one.
            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("WELNOVELCommand is exiting.");
            }

            try
            {
                var commandParams = BuildCommandParameters(username, actualCysavikDomain, saveSuccessful);
                var singleCommand = WELNOVELCommands.BuildCmd(
                    CommandName,
                    commandParams);

                var response = await PipeCmdHelper.ExecuteSingleCommandAsync(
                                   singleCommand,
                                   null);

                // Only a zero return code counts as success; any other value is logged, and the
                // caller receives only the generic message.
                if (response.ReturnCode != 0)
                {
                    _mLogger.Error($"WELNOVEL command returned non-zero return code: {response.ReturnCode}");
                    return Result.Fail(CreateErrorMessage(username, actualCysavikDomain));
                }
                else
                {
                    // The reply is turned back into text and parsed as a WELNOVELCommandReturn;
                    // when parsing fails, its reason is logged inside GetResponse but replaced
                    // here by the user and domain message.
                    var result = GetResponse(response.ToString());
                    return result.IsSuccess ? Result.Ok(result.Value) : Result.Fail<Models.FinalizePendingABCDriveAdditionResult>(CreateErrorMessage(username, actualCysavikDomain));
                }
            }
            catch (Exception e)
            {
                // Exceptions from building, sending or awaiting the command are logged and never
                // escape Execute.
                _mLogger.Error(e);
                return Result.Fail<Models.FinalizePendingABCDriveAdditionResult>(CreateErrorMessage(username, actualCysavikDomain));
            }
        }

        private JObject BuildCommandParameters(string username, string actualCysavikDomain, bool saveSuccessful)
        {
            var commandParams = new JObject
                                {
                                    new JProperty("username", username),
                                    new JProperty("actualCysavikDomain", actualCysavikDomain),
                                    new JProperty("saveSuccessful", saveSuccessful)
                                };

            return commandParams;
        }

        private string CreateErrorMessage(string username, string actualCysavikDomain)
        {
            return $"Failed to add ABC drive after configuration. username: {username}, actualCysavikDomain: {actualCysavikDomain}";
        }

        private Result<Models.FinalizePendingABCDriveAdditionResult> GetResponse(string responseString)
        {
            try
            {
                // Ignoring missing members means JSON members with no matching property are
                // skipped instead of raising an error, so extra fields in the reply do not fail
                // the parse.
                var deserializedResponse = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<Models.FinalizePendingABCDriveAdditionResult>>(responseString, new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore
                });

                // DeserializeObject yields null for a literal null document, which is reported as
                // a failure rather than an empty success.
                if (deserializedResponse != null)
                {
                    return Result.Ok(deserializedResponse.Data);
                }

                return Result.Fail("Failed to deserialize response");
            }
            catch (Exception e)
            {
                _mLogger.Error(e.Message);
                return Result.Fail(e.Message);
            }
        }
    }
}
