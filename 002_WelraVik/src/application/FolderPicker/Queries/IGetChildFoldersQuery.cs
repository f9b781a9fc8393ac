/*
 * Asynchronously lists the tree items under a parent folder path as a read-only collection inside
 * a Result. It also takes an observer and a CancellationToken that lets the caller cancel the
 * work.
 */
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using FluentResults;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common.ObserverPattern;

namespace WelraVik.application.FolderPicker.Queries
{
    public interface IGetChildFoldersQuery
    {
        Task<Result<IReadOnlyCollection<TreeItemViewModel>>> Get(string parentFolderPath, IObserver observer, CancellationToken cancellationToken);
    }
}
