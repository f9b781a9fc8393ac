/*
 * Base class for every folder picker tree node. It holds a name and a permission, both of which
 * raise property-change notifications when set. It also declares the selection, expansion and
 * loading state that derived nodes override. Parent is a settable reference to another node, and
 * Descendants walks the subtree starting with the node itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using WelraVik.IPC.Models;
using Common;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels
{
    public abstract class TreeItemViewModel : ObservableObject
    {
        private string _mName;

        public string Name
        {
            get => _mName;
            // Every assignment raises PropertyChanged, even when the new value equals the old one.
            set
            {
                _mName = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private FolderPermission _mPermission;

        public FolderPermission Permission
        {
            get => _mPermission;
            set
            {
                _mPermission = value;
                OnPropertyChanged(nameof(Permission));
            }
        }

        public abstract bool IsSelectable { get; }

        public virtual ICommand TryToSelectCommand { get; protected set; }

        public TreeItemViewModel Parent { get; set; }

        public virtual bool IsSelected { get; set; }

        public virtual bool IsExpanded { get; set; }

        public virtual bool IsLoading { get; set; }

        public virtual bool IsExpandable { get; set; }

        /// <summary>
        /// This node followed by the nodes listed below it; a leaf has only itself.
        /// </summary>
        public virtual IEnumerable<TreeItemViewModel> Descendants()
        {
            // By default only this node is yielded; nodes with children override this to follow it
            // with their subtree.
            yield return this;
        }

        /// <summary>
        /// Base constructor for all tree item view models.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="permission">The permission.</param>
        public TreeItemViewModel(string name, FolderPermission permission)
        {
            // A null or empty name is rejected. Because the values are assigned through the
            // properties, the change notifications also fire during construction.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException($"'{nameof(name)}' cannot be null or empty", nameof(name));

            Name = name;
            Permission = permission;
        }
    }
}
