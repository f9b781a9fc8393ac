/*
 * Base for tree items that can expand. It adds a query for loading child folders, a query for
 * checking whether subdirectories exist, and a settable Children collection. The getter-only query
 * properties return null unless a subclass overrides them.
 */
using System.Collections.ObjectModel;
using System.Windows;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.IPC.Models;
using WelraVik.Utils;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels
{
    public abstract class ExpandableTreeItemViewModelBase : TreeItemViewModel
    {
        protected ExpandableTreeItemViewModelBase(string name, FolderPermission permission) : base(name, permission)
        {
        }

        public virtual IGetChildFoldersQuery GetChildFoldersQuery { get; }

        public virtual IGetContainsSubdirectoriesQuery GetContainsSubdirectoriesQuery { get; }

        public virtual ObservableCollection<TreeItemViewModel> Children { get; set; }
    }
}
