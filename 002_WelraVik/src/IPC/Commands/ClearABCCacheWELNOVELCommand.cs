namespace WelraVik.IPC.Commands
{
    using System.Threading.Tasks;

    using FluentResults;

    using Models;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    using NLog;

    /// <summary>
    ///     The Clear ABC Cache WELNOVEL command.
    /// </summary>
    public class ClearABCCacheWELNOVELCommand : SingleWELNOVELCommandBase<ClearABCCacheWELNOVELCommandErrorData>, IClearABCCacheWELNOVELCommand
    {
        /// <summary>
        ///     Command name.
        /// </summary>
        private const string CommandName = "clearABCCache";

        /// <summary>
        ///     Initializes a new instance of the <see cref="ClearABCCacheWELNOVELCommand" /> class.
        /// </summary>
        public ClearABCCacheWELNOVELCommand()
            : base("ClearABCCacheWELNOVELCommand")
        {
        }

        /// <summary>
        ///     Executes the specified username.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="actualCysavikDomain">The actual cysavik domain.</param>
        public async Task<Result> Execute(
                        string username,
                        string actualCysavikDomain)
        {
            // Both values are sent as given, with no check for null or empty.
            var commandParams = new JObject
                                {
                                    new JProperty("username", username),
                                    new JProperty("actualCysavikDomain", actualCysavikDomain)
                                };

            // The base class is generic over the error data type, so a reply the service marks as
            // an error can be read as ClearABCCacheWELNOVELCommandErrorData.
            var response = await base.Execute(CommandName, commandParams);
            // A transport or command failure is reported first, without an error code.
            if (response.IsFailed)
            {
                return Result.Fail(
                    $"Failed to initiate ABC cache eviction. username: {username}, actualCysavikDomain: {actualCysavikDomain}.");
            }

            // A call that succeeds can still carry an error payload. Its ErrorCode goes into the
            // message so a refused eviction is told apart from one that failed to send.
            if (HasError(response.Value, out var errorResponse))
            {
                return Result.Fail(
                    $"Failed to initiate ABC cache eviction. errorCode: {errorResponse.Data.ErrorCode}, username: {username}, actualCysavikDomain: {actualCysavikDomain}.");
            }

            return Result.Ok();
        }
    }
}
