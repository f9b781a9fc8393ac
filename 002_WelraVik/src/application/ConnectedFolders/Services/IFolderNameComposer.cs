/*
 * Builds a folder name from a parameters DTO and returns the string inside a Result.
 */
using WelraVik.application.ConnectedFolders.DTOs;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.ConnectedFolders.Services
{
    public interface IFolderNameComposer
    {
        Task<Result<string>> Compose(FolderNameComposerParametersDTO parameters);
    }
}
