/*
 * Finalizes a pending ABC drive addition for a user and domain, given whether the save succeeded.
 */
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IFinalizePendingABCDriveAdditionWELNOVELCommand
    {
        Task<Result<FinalizePendingABCDriveAdditionResult>> Execute(string username, string actualCysavikDomain, bool saveSuccessful);
    }
}
