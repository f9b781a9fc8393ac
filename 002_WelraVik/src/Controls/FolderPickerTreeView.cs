/*
 * TreeView whose generated item containers are TreeViewItemWithLoading, so top-level nodes carry
 * the loading and expandable flags.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.Controls
{
    public class FolderPickerTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeViewItemWithLoading();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeViewItemWithLoading;
        }
    }
}
