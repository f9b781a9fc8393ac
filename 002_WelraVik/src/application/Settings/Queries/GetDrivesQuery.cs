/*
 * Turns each connected drive into a DriveViewModel through the factory, keeping the drives' order.
 * No drive is filtered out by status, so the result has one view model per drive returned by the
 * drive query.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using WelraVik.application.Settings.Factories;
using WelraVik.application.Settings.ViewModels.Tabs.ManageDrives;
using WelraVik.IPC.Queries;

namespace WelraVik.application.Settings.Queries
{
    public interface IGetDrivesQuery
    {
        Task<IReadOnlyCollection<DriveViewModelBase>> Get();
    }

    public class GetDrivesQuery : IGetDrivesQuery
    {
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly IFactory<DriveViewModel, DriveViewModelCreationParameters> _mDriveViewModelFactory;

        public GetDrivesQuery(
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
            IFactory<DriveViewModel, DriveViewModelCreationParameters> driveViewModelFactory)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
            _mDriveViewModelFactory = driveViewModelFactory;
        }

        public async Task<IReadOnlyCollection<DriveViewModelBase>> Get()
        {
            var connectedDrives = await _mGetConnectedDrivesWELNOVELQuery.Get();
            // ToList runs the factory once per drive right away, so repeated enumeration does not
            // create new view models. A null drive makes the parameters constructor throw.
            return connectedDrives.Select(drive => _mDriveViewModelFactory.Create(new DriveViewModelCreationParameters(drive))).ToList();
        }
    }
}
