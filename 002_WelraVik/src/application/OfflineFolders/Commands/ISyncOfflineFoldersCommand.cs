/*
 * Batch counterpart taking the same parameters DTO type as the remove command; it returns a
 * Result.
 */
using WelraVik.application.OfflineFolders.DTOs;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.OfflineFolders.Commands
{
    public interface ISyncOfflineFoldersCommand
    {
        Task<Result> Execute(OfflineFoldersParametersDTO folders);
    }
}
