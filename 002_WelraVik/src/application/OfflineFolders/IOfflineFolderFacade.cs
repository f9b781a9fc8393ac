/*
 * Asynchronous Remove and Sync; Remove takes the same DTO type as the offline folder commands, and
 * Sync takes its own DTO.
 */
using WelraVik.application.OfflineFolders.DTOs;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.OfflineFolders
{
    public interface IOfflineFolderFacade
    {
        Task<Result> Remove(OfflineFoldersParametersDTO unsubscribeFolders);
        Task<Result> Sync(SyncParametersDTO syncParametersDTO);
    }
}
