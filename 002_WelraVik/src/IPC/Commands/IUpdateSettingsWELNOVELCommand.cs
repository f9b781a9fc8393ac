/*
 * Applies a Preferences object as the new settings, returning a Result.
 */
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IUpdateSettingsWELNOVELCommand
    {
        Task<Result> Execute(Preferences preferences);
    }
}
