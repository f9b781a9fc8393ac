/*
 * Contract for fetching a path's child folders as tree item view models asynchronously, with an
 * observer passed along and cancellation through a token.
 */
using Common.ObserverPattern;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using FluentResults;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace WelraVik.application.FolderPicker.Queries
{
    public interface IGetChildDirectoriesQuery
    {
        Task<Result<IReadOnlyCollection<TreeItemViewModel>>> Get(string rootPath, IObserver observer, CancellationToken cancellationToken);
    }
}
