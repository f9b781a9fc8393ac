/*
 * Asynchronously returns drive view models as a read-only collection, with no Result wrapper.
 */
using WelraVik.application.Settings.ViewModels.Tabs.ManageDrives;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.Settings.Queries
{
    public interface IGetDrivesQuery
    {
        Task<IReadOnlyCollection<DriveViewModelBase>> Get();
    }
}
