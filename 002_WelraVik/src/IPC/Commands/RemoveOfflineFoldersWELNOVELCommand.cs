/*
 * Sends the folder list through the base class's single-command execution and reduces the outcome
 * to a plain Result: a transport failure, a refusal carrying an error code, or success.
 */
using System.Threading.Tasks;
using WelraVik.application.OfflineFolders.Commands;
using WelraVik.application.OfflineFolders.DTOs;
using WelraVik.application.OfflineFolders.Errors;
using WelraVik.IPC.Models;
using FluentResults;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Commands
{
    /// <summary>
    /// Sends the folders as a JSON array under unsubscribeOfflineFolders, the counterpart of
    /// subscribeOfflineFolders; a refusal comes back as an error code.
    /// </summary>
    [UsedImplicitly]
    internal class RemoveOfflineFoldersWELNOVELCommand :
        SingleWELNOVELCommandBase<RemoveOfflineFolderWELNOVELCommandErrorData>,
        IRemoveOfflineFoldersCommand
    {
        private const string CommandName = "unsubscribeOfflineFolders";

        public RemoveOfflineFoldersWELNOVELCommand() : base(nameof(RemoveOfflineFoldersWELNOVELCommand))
        {
        }

        public async Task<Result> Execute(OfflineFoldersParametersDTO folders)
        {
            // Only the Folders collection is serialized into the JSON array; the DTO itself is not
            // sent.
            var result = await Execute(CommandName, JArray.FromObject(folders.Folders));
            if (result.IsFailed)
            {
                // The base result's own errors are dropped here, and only the command name is
                // reported.
                return Result.Fail($"Executing command '{CommandName}' failed");
            }

            // When HasError finds error data, its ErrorCode is wrapped in
            // RemoveOfflineFolderError, so callers can tell a refusal from a transport failure.
            if (HasError(result.Value, out var errorResponse))
            {
                return Result.Fail(new RemoveOfflineFolderError(errorResponse.Data.ErrorCode));
            }

            return Result.Ok();
        }
    }
}
