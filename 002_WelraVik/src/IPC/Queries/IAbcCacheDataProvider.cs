/*
 * Supplies Abc cache usage for each profile as a list inside a Result, so callers check for
 * success before reading the list.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IAbcCacheDataProvider
    {
        Task<Result<List<AbcProfileCacheUsage>>> GetCacheUsageAsync();
    }
}
