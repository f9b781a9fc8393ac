/*
 * Sends the "disableSCDA" command with a username, the actual domain and a reenable flag, built
 * into a flat JSON object by a private helper. The inherited Execute overload is called without a
 * timeout argument. The result is reduced to success or a failure naming the user and domain.
 */
namespace WelraVik.IPC.Commands
{
    using System.Threading.Tasks;

    using FluentResults;

    using Newtonsoft.Json.Linq;

    public class DisableSCDACommand : SingleWELNOVELCommandBase, IDisableSCDACommand
    {
        /// <summary>
        ///     Command name.
        /// </summary>
        private const string CommandName = "disableSCDA";

        /// <summary>
        ///     Constructor.
        /// </summary>
        public DisableSCDACommand()
            : base("DisableSCDACommand")
        {
        }

        /// <summary>
        ///     Executes the specified username.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="actualCysavikDomain">Actual domain.</param>
        /// <param name="reenable">Tells WELNOVEL to try to reenable SCDA.</param>
        public async Task<Result> Execute(
            string username,
            string actualCysavikDomain,
            bool reenable)
        {
            var commandParams = BuildCommandParameters(username, actualCysavikDomain, reenable);

            var response = await Execute(CommandName, commandParams);

            // Only the failure flag is read; any reply data and the original failure reasons are
            // discarded.
            return response.IsFailed
                       ? Result.Fail($"Failed to disable SCDA. username: {username}, actualCysavikDomain: {actualCysavikDomain}.")
                       : Result.Ok();
        }

        private JObject BuildCommandParameters(
                            string username,
                            string actualCysavikDomain,
                            bool reenable)
        {
            // The reenable flag goes as a JSON boolean, so with username "user1", domain "corp"
            // and reenable false the object is
            // {"username":"user1","actualCysavikDomain":"corp","reenable":false}.
            var commandParams = new JObject
                                {
                                    new JProperty("username", username),
                                    new JProperty("actualCysavikDomain", actualCysavikDomain),
                                    new JProperty("reenable", reenable)
                                };

            return commandParams;
        }
    }
}
