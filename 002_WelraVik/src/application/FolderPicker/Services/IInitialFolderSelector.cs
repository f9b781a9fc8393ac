/*
 * Asynchronously selects a folder among the given tree items and returns a plain Result that
 * carries only success or failure.
 */
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using WelraVik.Utils;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.FolderPicker.Services
{
    public interface IInitialFolderSelector
    {
        Task<Result> SelectFolder(IReadOnlyCollection<TreeItemViewModel> treeItems);
    }
}
