/*
 * Asynchronously returns tree items with no path argument, as a read-only collection inside a
 * Result. Like IGetChildFoldersQuery, it takes an observer and a CancellationToken, so callers can
 * drive both the same way.
 */
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives;
using FluentResults;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.ObserverPattern;

namespace WelraVik.application.FolderPicker.Queries
{
    public interface IGetFolderStructureQuery
    {
        Task<Result<IReadOnlyCollection<TreeItemViewModel>>> Get(IObserver observer, CancellationToken cancellationToken);
    }
}
