/*
 * Asynchronously returns an int count for a Drive, inside a Result that can report failure.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.Drives.Queries
{
    public interface IGetNumberOfPendingSyncQuery
    {
        Task<Result<int>> Get(Drive drive);
    }
}
