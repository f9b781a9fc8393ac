/*
 * Selects, as the starting folder, the folder inside Private that is named after the connected
 * drive's UserName. It requires exactly one root, which must be a connected drive whose only
 * expandable child is named Private, and it loads children where needed. Once the user folder is
 * found, the folder and every expandable ancestor are expanded before it is marked selected.
 */
using FluentResults;
using WelraVik.application.FolderPicker.Errors;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WelraVik.application.FolderPicker.Services
{
    public class UsersPrivateInitialFolderSelector : IInitialFolderSelector
    {
        public async Task<Result> SelectFolder(IReadOnlyCollection<TreeItemViewModel> treeItems)
        {
            if (treeItems.Count != 1)
                return Result.Fail("Cannot select folder when there is more then one root or collection is empty.");

            TreeItemViewModel root = treeItems.First();

            if (!(root is ConnectedDriveViewModel connectedDrive))
                return Result.Fail($"First item must be of type {nameof(ConnectedDriveViewModel)}.");

            // The drive's children may not be loaded yet, and awaiting GetChildrenTask fills them
            // before they are counted.
            if (!connectedDrive.Children.Any())
                await connectedDrive.GetChildrenTask;

            if (connectedDrive.Children.OfType<ExpandableTreeItemViewModel>().ToList().Count != 1)
                return Result.Fail($"Cannot select folder when there is more than one child folder (PRIVATE) or collection is empty.");

            // Both sides are lowered with the invariant culture, so the names PRIVATE and private
            // both match.
            ExpandableTreeItemViewModel? privateFolder = connectedDrive.Children.OfType<ExpandableTreeItemViewModel>()
                .FirstOrDefault(folder => folder.Name.ToLowerInvariant() == "Private".ToLowerInvariant());

            if (privateFolder == null)
                return Result.Fail(new FolderNotFoundError("Private"));

            // This await has no condition, unlike the one for the drive's children, so the user
            // folder lookup always sees a loaded list.
            await privateFolder.GetChildrenTask;

            SelecteableFolderViewModel? userFolder = privateFolder.Children.OfType<SelecteableFolderViewModel>().FirstOrDefault(folder => folder.Name.ToLowerInvariant() == connectedDrive.UserName.ToLowerInvariant());

            if (userFolder == null)
                return Result.Fail(new FolderNotFoundError(connectedDrive.UserName));

            ExpandableTreeItemViewModel? ancestorFolder = userFolder;
            // The loop starts at the user folder itself and climbs Parent links. It stops at the
            // first parent that is null or not expandable, which leaves the whole path down to the
            // selection open.
            do
            {
                ancestorFolder.IsExpanded = true;

                ancestorFolder = ancestorFolder.Parent as ExpandableTreeItemViewModel;
            } while (ancestorFolder != null);

            userFolder.IsSelected = true;

            return Result.Ok();
        }
    }
}
