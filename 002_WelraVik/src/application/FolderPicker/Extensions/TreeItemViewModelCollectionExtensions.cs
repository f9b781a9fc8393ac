/*
 * Flattens a collection of tree items into one lazy sequence of each ExpandableTreeItemViewModel
 * found in every item's Descendants(), dropping items of other types; the three overloads share
 * one body.
 */
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace WelraVik.application.FolderPicker.Extensions
{
    public static class TreeItemViewModelCollectionExtensions
    {
        #region Public Methods

        public static IEnumerable<ExpandableTreeItemViewModel> FlattenCollection(this IReadOnlyCollection<TreeItemViewModel> treeItems) =>
            treeItems
                .SelectMany(i => i.Descendants())
                .OfType<ExpandableTreeItemViewModel>();

        public static IEnumerable<ExpandableTreeItemViewModel> FlattenCollection(this ICollection<TreeItemViewModel> treeItems) =>
            treeItems
                .SelectMany(i => i.Descendants())
                .OfType<ExpandableTreeItemViewModel>();

        /// <summary>
        /// An ObservableCollection implements both ICollection and IReadOnlyCollection, so without
        /// this exact-type overload a call on it would be ambiguous between the other two.
        /// </summary>
        public static IEnumerable<ExpandableTreeItemViewModel> FlattenCollection(this ObservableCollection<TreeItemViewModel> treeItems) =>
            treeItems
                .SelectMany(i => i.Descendants())
                .OfType<ExpandableTreeItemViewModel>();

        #endregion
    }
}
