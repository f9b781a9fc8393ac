/*
 * Adds cache-warming items for one drive ID; the outcome comes back as a Result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IAddToCacheWELNOVELCommand
    {
        Task<Result> Execute(string driveId, IEnumerable<CacheWarmingItem> items);
    }
}
