/*
 * Reads a drive's connected folders, either all of them (details off by default) or one by
 * location ID. Can also force a refresh of a drive's folders.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetConnectedFoldersWELNOVELQuery
    {
        Task<Result<IReadOnlyCollection<ConnectedFolderData>>> Get(string driveId, bool details = false);
        Task<Result<ConnectedFolderData>> Get(string driveId, uint locationId);
        Task ForceRefresh(string driveId);
    }
}
