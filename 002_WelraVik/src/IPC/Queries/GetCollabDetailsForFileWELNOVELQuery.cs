/*
 * Asks Core over the pipe for the collaboration details of one local file and returns them wrapped
 * in a FluentResults result. Get builds a getCollabDetailsForFile command whose only parameter is
 * the file path and sends it once. A non-zero return code or a reply without data becomes a logged
 * failure. Nothing is cached, so each call makes a new request.
 */
using System.Collections.Immutable;
using System.Threading.Tasks;

using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.Utils;

using FluentResults;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Queries;

using NLog;

public class GetCollabDetailsForFileWELNOVELQuery : IGetCollabDetailsForFile
{
    #region Fields & Properties

    private const string CommandName = "getCollabDetailsForFile";
    private readonly Logger _mLogger;

    #endregion

    #region Constructors

    public GetCollabDetailsForFileWELNOVELQuery() => _mLogger = LogHelper.GetLogger(nameof(GetCollabDetailsForFileWELNOVELQuery));

    #endregion

    #region Methods

    public async Task<Result<CollabDetailsForFile>> Get(string localFileNameWithPath)
    {
        // Once shutdown has begun no command is sent, and the caller gets a failure at once.
        if (WELNOVELCommands.Exiting)
            return Result.Fail<CollabDetailsForFile>("WELNOVELCommands is exiting.");
        
        var response = await PipeCmdHelper.ExecuteSingleCommandAsync(
            WELNOVELCommands.BuildCmd(
                CommandName,
                BuildCommandParameters(localFileNameWithPath)));

        // Any non-zero code counts as failure here, before the response text is parsed.
        if (response.ReturnCode != 0)
        {
            const string msg = $"Failed to retrieve data from {CommandName} command";
            _mLogger.Error(msg);
            return Result.Fail<CollabDetailsForFile>(msg);
        }

        var responseData = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<CollabDetailsForFile>>(response.ToString());
        // A null parse result and a reply without a data member are handled the same way.
        if (responseData?.Data == null)
        {
            const string msg = $"Failed to parse data from {CommandName} command";
            _mLogger.Error(msg);
            return Result.Fail<CollabDetailsForFile>(msg);
        }

        return Result.Ok(responseData.Data);
    }

    /// <summary>
    /// Produces {"localFileNameWithPath": path}, so a null path is sent as a JSON null.
    /// </summary>
    private JObject BuildCommandParameters(string localFileNameWithPath) => new(new JProperty("localFileNameWithPath", localFileNameWithPath));

    #endregion
}
