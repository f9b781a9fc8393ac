/*
 * Builds a remote path from a selected Cysavik drive path and a Drive, inside a Result.
 */
using WelraVik.IPC.Models;
using FluentResults;

namespace WelraVik.application.ConnectedFolders.Services
{
    public interface IRemotePathComposer
    {
        Result<string> Compose(string selectedCysavikDrivePath, Drive drive);
    }
}
