/*
 * Lists a drive's offline folders inside a Result. isDetailed stays false unless the caller asks
 * for details.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetOfflineFoldersWELNOVELQuery
    {
        Task<Result<IReadOnlyCollection<OfflineFolderData>>> Get(string driveId, bool isDetailed = false);
    }
}
