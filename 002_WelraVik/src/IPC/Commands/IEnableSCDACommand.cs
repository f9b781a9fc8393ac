/*
 * Enables SCDA for a user on the given domain.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IEnableSCDACommand
    {
        Task<Result> Execute(string username, string actualCysavikDomain);
    }
}
