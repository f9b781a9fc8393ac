/*
 * Asks for the agentic CLI install state with the getAgenticCliInstallState command and returns
 * the deserialized Data. Null stands for every failure: the command layer exiting, an unsuccessful
 * reply (logged at debug level) or a reply without Data. Callers therefore can't tell these cases
 * apart.
 */
using WelraVik.IPC.Models;
using WelraVik.Utils;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public class GetAgenticCliStateWELNOVELQuery : IGetAgenticCliStateWELNOVELQuery
    {
        public async Task<AgenticCliStateResponse> Get()
        {
            const string FUNCTION_NAME = nameof(GetAgenticCliStateWELNOVELQuery);

            if (WELNOVELCommands.Exiting)
            {
                return null; 
            }

            ExecuteCommandResponse agenticCliInstallState = 
                await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd("getAgenticCliInstallState"));

            if (!agenticCliInstallState.IsSuccess())
            {
                // The logger is fetched only on this failure path, named after the class.
                var logger = LogHelper.GetLogger(FUNCTION_NAME);
                logger.Debug("Failed to get agentic cli installation state");
                return null;
            }

            WELNOVELCommands.WELNOVELCommandReturn<AgenticCliStateResponse> result = 
                JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<AgenticCliStateResponse>>(agenticCliInstallState.ToString());

            return result?.Data;
        }
    }
}
