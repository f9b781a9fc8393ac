/*
 * Folder picker dialog view model that exposes the chosen path through SelectedPath. It can
 * request its own close, acts as a view model and is IDisposable, so its owner should dispose it
 * after use.
 */
using WelraVik.application.FolderPicker.ViewModels.CreateNewFolderViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using System;
using System.Windows.Forms;
using Common.Dialog;

namespace WelraVik.application.FolderPicker.ViewModels
{
    public interface IFolderPickerDialogViewModel : IDialogRequestClose, global::Common.IViewModel, IDisposable
    {
        string SelectedPath { get; }
    }
}
