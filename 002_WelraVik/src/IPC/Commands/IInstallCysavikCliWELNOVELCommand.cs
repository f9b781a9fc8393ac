/*
 * Installs the Cysavik CLI; takes no arguments and returns a Result.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IInstallCysavikCliWELNOVELCommand
    {
        Task<Result> Execute();
    }
}
