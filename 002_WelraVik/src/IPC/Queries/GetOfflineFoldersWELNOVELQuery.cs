/*
 * Asks Core for the folders of one drive that are kept offline and returns them as a read-only
 * collection inside a FluentResults result. Unlike the cached queries, it sends a fresh
 * getOfflineFolders request on every call and allows up to two minutes for the reply. Each
 * failure, including any exception, is turned into a failed result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using WelraVik.IPC.Models;
using WelraVik.Utils;

using FluentResults;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Queries;

using NLog;

/// <summary>
/// Shape of the data member in the getOfflineFolders reply: the drive id together with its list of
/// folders.
/// </summary>
internal class OfflineDriveFolders
{
    [JsonProperty(PropertyName = "driveId")]
    public string? DriveId { get; set; }

    [JsonProperty(PropertyName = "folders")]
    public List<OfflineFolderData>? Folders { get; set; }
}

public class GetOfflineFoldersWELNOVELQuery : IGetOfflineFoldersWELNOVELQuery
{
    #region Fields & Properties

    private readonly Logger _mLogger;

    #endregion

    #region Constructors

    public GetOfflineFoldersWELNOVELQuery() => _mLogger = LogHelper.GetLogger(nameof(GetOfflineFoldersWELNOVELQuery));

    #endregion

    #region Methods

    public async Task<Result<IReadOnlyCollection<OfflineFolderData>>> Get(string driveId, bool isDetailed)
    {
        if (WELNOVELCommands.Exiting)
            return Result.Fail<IReadOnlyCollection<OfflineFolderData>>("Exiting");

        // Checked before any request is built; both null and the empty string fail.
        if(string.IsNullOrEmpty(driveId))
            return Result.Fail<IReadOnlyCollection<OfflineFolderData>>("DriveId cannot be empty");

        try
        {
            // Serialized as {"driveId": ..., "detailed": true|false}.
            var parameters = new JObject
            {
                new JProperty("driveId", driveId),
                new JProperty("detailed", isDetailed)
            };

            var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd("getOfflineFolders", parameters), TimeSpan.FromMinutes(2));

            if (!response.IsSuccess())
            {
                // The failure message is the raw response text rather than a fixed string.
                return Result.Fail<IReadOnlyCollection<OfflineFolderData>>(response.ToString());
            }

            var responseData = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<OfflineDriveFolders>>(response.ToString());
            if(responseData.Data == null)
            {
                return Result.Fail<IReadOnlyCollection<OfflineFolderData>>("No data was present");
            }

            // ToList copies the folder list, so the caller gets a new list rather than the
            // deserialized object's own list.
            return Result.Ok((IReadOnlyCollection<OfflineFolderData>)responseData.Data.Folders.ToList());
        }
        catch (Exception e)
        {
            // Exceptions from sending or parsing are logged and returned as a failure carrying
            // their message, so callers get a result instead of an exception.
            _mLogger.Error(e);
            return Result.Fail<IReadOnlyCollection<OfflineFolderData>>(e.Message);
        }
    }

    #endregion
}
