/*
 * Looks up CloudItemInfo for several cloud paths on one drive in a single call. The answer is a
 * read-only list inside a Result.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetCloudItemsInfoWELNOVELQuery
    {
        Task<Result<IReadOnlyList<CloudItemInfo>>> Get(string driveId, IReadOnlyList<string> cloudPaths);
    }
}
