/*
 * Asynchronously returns the disconnected drives as a read-only collection of view models, inside
 * a Result that can report failure.
 */
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.FolderPicker.Queries
{
    public interface IGetDisconnectedDrivesQuery
    {
        Task<Result<IReadOnlyCollection<DisconnectedDriveViewModel>>> Get();
    }
}
