/*
 * Sends one "getChildFoldersPermissions" command over Core's pipe with the drive id, the parent
 * folder path and the child folder names. The reply's permissions are then copied onto the given
 * directory DTOs by position. Exiting, a failed pipe call, a reply of the wrong length or an
 * exception each give a failed Result with a message.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.Common.DTOs;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace WelraVik.IPC.Queries
{
    /// <summary>
    /// Asks Core for the user's permission on each named child folder of a cloud folder. The
    /// permissions come back in the order of the names and are set on the given directories.
    /// </summary>
    public class GetChildFoldersPermissionsWELNOVELQuery : IGetChildFoldersPermissionsWELNOVELQuery
    {
        private const string CommandName = "getChildFoldersPermissions";

        private readonly Logger _mLogger = LogHelper.GetLogger(nameof(GetChildFoldersPermissionsWELNOVELQuery));

        public async Task<Result<DirectoryDTO[]>> Get(string driveId, string parentFolderPath, DirectoryDTO[] childFoldersNames)
        {
            // While the program is exiting the pipe is not used at all.
            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("Exiting");
            }

            try
            {
                // The names go in array order, and that order is what pairs each returned
                // permission with its DTO further down.
                var parameters = new JObject(
                    new JProperty("driveId", driveId),
                    new JProperty("path", parentFolderPath),
                    new JProperty("folders", new JArray(childFoldersNames.Select(folder => folder.Name))));
                var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName, parameters));
                if (!response.IsSuccess())
                {
                    return Result.Fail($"Failed {CommandName} for {parentFolderPath}: {response}");
                }

                var permissions = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<PermissionsData>>(response.ToString())?.Data?.Permissions;
                // One permission per folder, or none is used.
                if (permissions == null || permissions.Length != childFoldersNames.Length)
                {
                    return Result.Fail($"Unexpected {CommandName} reply for {parentFolderPath}");
                }

                for (int i = 0; i < permissions.Length; i++)
                {
                    // The caller's array is changed in place and then returned as the result. For
                    // example, names [a, b] with permissions [p0, p1] give a the value p0 and b
                    // the value p1.
                    childFoldersNames[i].Permission = permissions[i];
                }

                return Result.Ok(childFoldersNames);
            }
            catch (Exception e)
            {
                // Exceptions from the pipe or from JSON reading are logged here and become a
                // failed result with the exception's message.
                _mLogger.Error(e);
                return Result.Fail(e.Message);
            }
        }
    }
}
