/*
 * Dialog view model for naming a new folder. It can request its own close, and it exposes the
 * entered NewFolderName and the Parent it works under.
 */
using WelraVik.application.FolderPicker.Commands;
using WelraVik.application.FolderPicker.Validators;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using WelraVik.Utils;
using FluentResults;
using Common.Dialog;

namespace WelraVik.application.FolderPicker.ViewModels.CreateNewFolderViewModels
{
    public interface ICreateNewFolderViewModel : IDialogRequestClose
    {
        /// <summary>
        /// Supplies the parent folder and the maximum folder name length that the dialog works
        /// with.
        /// </summary>
        void Initialize(SelecteableFolderViewModel selectedParent, int maxFolderNameLength);
        string NewFolderName { get; }
        SelecteableFolderViewModel Parent { get; }
    }
}
