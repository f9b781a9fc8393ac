/*
 * Asynchronously returns offline folder view models as a read-only collection, with no Result
 * wrapper.
 */
using WelraVik.application.Settings.ViewModels.Tabs.OfflineFolders;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.Settings.Queries
{
    public interface IGetOfflineFoldersQuery
    {
        Task<IReadOnlyCollection<OfflineFolderViewModelBase>> Get();
    }
}
