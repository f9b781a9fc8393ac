/*
 * Sends the "enableSCDA" command carrying only a username and the actual domain, built into a flat
 * JSON object by a private helper. The inherited Execute overload runs it without a timeout
 * argument. The outcome is success or a failure message naming the user and domain, and reply data
 * is ignored.
 */
namespace WelraVik.IPC.Commands
{
    using System.Threading.Tasks;

    using FluentResults;

    using Newtonsoft.Json.Linq;

    public class EnableSCDACommand : SingleWELNOVELCommandBase, IEnableSCDACommand
    {
        /// <summary>
        ///     Command name.
        /// </summary>
        private const string CommandName = "enableSCDA";
        
        /// <summary>
        ///     Constructor.
        /// </summary>
        public EnableSCDACommand()
            : base("EnableSCDACommand")
        {
        }

        /// <summary>
        ///     Executes the specified username.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="actualCysavikDomain">Actual domain.</param>
        public async Task<Result> Execute(
            string username,
            string actualCysavikDomain)
        {
            var commandParams = BuildCommandParameters(username, actualCysavikDomain);

            var response = await Execute(CommandName, commandParams);

            // Failure reasons from the response are replaced, not chained.
            return response.IsFailed
                       ? Result.Fail($"Failed to enable SCDA. username: {username}, actualCysavikDomain: {actualCysavikDomain}.")
                       : Result.Ok();
        }

        private JObject BuildCommandParameters(
                                    string username,
                                    string actualCysavikDomain)
        {
            // Unlike the disable command there is no reenable member; with "user1" and "corp" the
            // object is {"username":"user1","actualCysavikDomain":"corp"}.
            var commandParams = new JObject
                                {
                                    new JProperty("username", username),
                                    new JProperty("actualCysavikDomain", actualCysavikDomain)
                                };

            return commandParams;
        }
    }
}
