/*
 * Abstracts the drive-id lookup so callers need not depend on the pipe-based class.
 */
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.IPC.Commands
{
    public interface IGetApplicationLevelUIHomeUrlWELNOVELQuery
    {
        Task<Result<string>> Get(string driveId);
    }
}
