/*
 * Asynchronously removes the folders described by the parameters DTO and returns a Result that can
 * report failure.
 */
using WelraVik.application.OfflineFolders.DTOs;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.OfflineFolders.Commands
{
    public interface IRemoveOfflineFoldersCommand
    {
        Task<Result> Execute(OfflineFoldersParametersDTO folders);
    }
}
