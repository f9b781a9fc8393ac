/*
 * Carries the name of a newly created folder together with the tree item it sits under.
 */
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;

namespace WelraVik.application.FolderPicker.CollectionWatcher;

public class CreatedFolderEventArgs(string folderName, ExpandableTreeItemViewModel parent)
{
    public string FolderName { get; } = folderName;
    public ExpandableTreeItemViewModel Parent { get; } = parent;
}
