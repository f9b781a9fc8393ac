/*
 * Lists the subdirectories of a root path and turns each one into a folder-picker tree item,
 * returning a FluentResults result instead of throwing. Get reads the directory list on the
 * calling thread, checking the token before and after the read. It then builds the items on a
 * thread-pool task through CreateFolders. Each item gets this same query, the observer and the
 * token, so it can fetch its own children the same way later. Cancellation during the read becomes
 * an OperationCanceledError, and any other exception becomes a wrapped ExceptionalError.
 */
using WelraVik.application.FolderPicker.Factories;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using NLog;
using System;
using System.Collections.Generic;
using Common;
using Common.ObserverPattern;
using System.Threading;
using FluentResults;
using WelraVik.application.Common.DTOs;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker.Errors;
using System.Threading.Tasks;

namespace WelraVik.FileUtils.Queries
{
    public class GetChildDirectoriesQuery : IGetChildDirectoriesQuery, IGetChildFoldersQuery
    {
        private readonly IFactory<TreeItemViewModel, FolderCreateParameters> _mFolderFactory;
        private readonly IGetDirectoriesQuery _mGetDirectories;

        public GetChildDirectoriesQuery(IFactory<TreeItemViewModel, FolderCreateParameters> folderFactory, IGetDirectoriesQuery getDirectoriesQuery)
        {
            _mFolderFactory = folderFactory ?? throw new ArgumentNullException(nameof(folderFactory));
            _mGetDirectories = getDirectoriesQuery;
        }

        public async Task<Result<IReadOnlyCollection<TreeItemViewModel>>> Get(string rootPath, IObserver observer, CancellationToken cancellationToken)
        {
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                // The directory read happens before Task.Run, so a slow file system blocks the
                // caller and not the pool.
                DirectoryDTO[] directories = _mGetDirectories.GetDirectories(rootPath);
                cancellationToken.ThrowIfCancellationRequested();

                return await Task.Run(() =>
                {
                    return CreateFolders(directories, observer, cancellationToken);
                });
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is reported as its own error type so callers can tell it apart from
                // a real failure.
                return Result.Fail(new OperationCanceledError(e));
            }
            catch (Exception e)
            {
                return Result.Fail<IReadOnlyCollection<TreeItemViewModel>>(new Error("Failed to obtain dictionaries in folder picker.", new ExceptionalError(e)));
            }
        }

        private Result<IReadOnlyCollection<TreeItemViewModel>> CreateFolders(DirectoryDTO[] directories, IObserver observer, CancellationToken cancellationToken)
        {
            List<TreeItemViewModel> items = new List<TreeItemViewModel>();
            try
            {
                foreach (DirectoryDTO dir in directories)
                {
                    // Passing this lets each created folder reuse this query to expand its own
                    // children.
                    items.Add(_mFolderFactory.Create(new FolderCreateParameters(dir, this, observer, cancellationToken)));
                }

                // The cast makes Result.Ok produce the declared IReadOnlyCollection result type
                // instead of a List result.
                return Result.Ok((IReadOnlyCollection<TreeItemViewModel>)items);
            }
            catch(Exception e)
            {
                return Result.Fail<IReadOnlyCollection<TreeItemViewModel>>(new Error("Failed to create dictionaries in folder picker.", new ExceptionalError(e)));
            }
        }
    }
}
