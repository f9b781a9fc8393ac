/*
 * Builds the top-level folder tree items for a drive. It lists the directories at the drive's
 * root, then turns each one into a tree item through the injected factory. A directory named
 * Private, in any letter case, is paired with the private-root child-folder query, and every other
 * directory with the shared-root one, so each item later expands with the matching query.
 * Cancellation and every other exception come back as failed results instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Common.ObserverPattern;
using WelraVik.application.Common.DTOs;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker.Errors;
using WelraVik.application.FolderPicker.Factories;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using FluentResults;

namespace WelraVik.FileUtils.Queries;

public class GetPrivateSharedFoldersQuery : IGetChildFoldersQuery
{
    private readonly IFactory<TreeItemViewModel, FolderCreateParameters> _mFolderFactory;
    private readonly IGetDirectoriesQuery _mGetDirectories;
    private readonly IGetChildFoldersQuery _mGetChildFoldersQueryForPrivateRoot;
    private readonly IGetChildFoldersQuery _mGetChildFoldersQueryForSharedRoot;

    public GetPrivateSharedFoldersQuery(IFactory<TreeItemViewModel, FolderCreateParameters> folderFactory,
        IGetDirectoriesQuery getDirectoriesQuery,
        IGetChildFoldersQuery getChildFoldersQueryForPrivateRoot, IGetChildFoldersQuery getChildFoldersQueryForSharedRoot)
    {
        // All four dependencies are required, so a null one fails construction at once rather than
        // at the first Get call.
        _mFolderFactory = folderFactory ?? throw new ArgumentNullException(nameof(folderFactory));
        _mGetDirectories = getDirectoriesQuery ?? throw new ArgumentNullException(nameof(getDirectoriesQuery));
        _mGetChildFoldersQueryForPrivateRoot = getChildFoldersQueryForPrivateRoot ?? throw new ArgumentNullException(nameof(getChildFoldersQueryForPrivateRoot));
        _mGetChildFoldersQueryForSharedRoot = getChildFoldersQueryForSharedRoot ?? throw new ArgumentNullException(nameof(getChildFoldersQueryForSharedRoot));
    }
    
    /// <summary>
    /// Returns Private and Shared folders
    /// </summary>
    public async Task<Result<IReadOnlyCollection<TreeItemViewModel>>> Get(string driveLetter, IObserver observer, CancellationToken cancellationToken)
    {
        DirectoryDTO[] directories;

        try
        {
            // The token is checked before and after the listing because the listing call takes no
            // token, so a cancellation that arrives while it runs is noticed only once it returns.
            cancellationToken.ThrowIfCancellationRequested();
            // Appending a backslash turns e.g. "D:" into "D:\", which is the root of the drive
            // rather than the current directory on it.
            directories = _mGetDirectories.GetDirectories(driveLetter + "\\");

            cancellationToken.ThrowIfCancellationRequested();
            // The directory listing runs synchronously on the caller's thread, and only item
            // creation moves to a thread-pool thread.
            return await Task.Run(() =>
            {
                return CreateFolders(directories, observer, cancellationToken);
            });
        }
        catch (OperationCanceledException e)
        {
            // Cancellation is reported as its own error type, so callers can tell it apart from a
            // real failure.
            return Result.Fail(new OperationCanceledError(e));
        }
        catch (Exception e)
        {
            // Any other failure is wrapped under a general message, with the original exception
            // kept as the cause.
            return Result.Fail<IReadOnlyCollection<TreeItemViewModel>>(new Error("Failed to obtain root folders.", new ExceptionalError(e)));
        }
    }

    private Result<IReadOnlyCollection<TreeItemViewModel>> CreateFolders(DirectoryDTO[] directories, IObserver observer, CancellationToken cancellationToken)
    {
        List<TreeItemViewModel> folders = new List<TreeItemViewModel>();

        foreach (var directory in directories)
        {
            // The match is case-insensitive but must be the whole name, so "PRIVATE" selects the
            // private-root query while "Private Files" goes to the shared branch.
            if (directory.Name.ToLowerInvariant() == "Private".ToLowerInvariant())
            {
                folders.Add(_mFolderFactory.Create(new FolderCreateParameters(
                    directory,
                    _mGetChildFoldersQueryForPrivateRoot,
                    observer,
                    cancellationToken)));
            }
            else
            {
                // Every directory not named Private, whatever its name, is treated as a shared
                // root.
                folders.Add(_mFolderFactory.Create(new FolderCreateParameters(
                    directory,
                    _mGetChildFoldersQueryForSharedRoot,
                    observer,
                    cancellationToken)));
            }
        }

        // An empty directory list gives a successful, empty collection.
        return Result.Ok<IReadOnlyCollection<TreeItemViewModel>>(folders);
    }
}
