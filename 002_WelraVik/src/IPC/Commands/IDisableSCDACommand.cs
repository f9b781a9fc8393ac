/*
 * Disables SCDA for a user on a domain, taking a reenable flag.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IDisableSCDACommand
    {
        Task<Result> Execute(string username, string actualCysavikDomain, bool reenable);
    }
}
