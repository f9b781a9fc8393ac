/*
 * Contract for asynchronously loading the connected folder view models of one drive, wrapped in a
 * result.
 */
using FluentResults;

using System.Collections.Generic;

using WelraVik.application.AdvancedView.ViewModels;
using System.Threading.Tasks;

namespace WelraVik.application.AdvancedView.Queries
{
    public interface IGetConnectedFoldersQuery
    {
        Task<Result<IReadOnlyCollection<UCConnectedFolderVM>>> Get(string driveId);
    }
}
