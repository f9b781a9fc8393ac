/*
 * Asynchronously returns connected folder view models as a read-only collection, with no Result
 * wrapper to report failure.
 */
using WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.Settings.Queries
{
    public interface IGetConnectedFoldersQuery
    {
        Task<IReadOnlyCollection<ConnectedFolderViewModelBase>> Get();
    }
}
