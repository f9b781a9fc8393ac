/*
 * Asynchronously finds a Drive from a path, inside a Result that can report failure.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.Settings.Queries
{
    public interface IGetDriveQuery
    {
        Task<Result<Drive>> Get(string path);
    }
}
