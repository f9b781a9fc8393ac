/*
 * Lists local drives with their cache details as LocalDriveInfo entries, wrapped in a Result that
 * can report failure.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetAvailableNTFSDrivesWithCacheInfoWELNOVELQuery
    {
        Task<Result<List<LocalDriveInfo>>> Get();
    }
}
