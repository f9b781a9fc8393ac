/*
 * Tree leaf whose select command never selects anything: it only shows the reason given at
 * construction as a warning message, through the injected message command.
 */
using System;
using System.Windows.Input;
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.IPC.Models;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders
{
    /// <summary>
    /// A folder that can be neither picked nor expanded; trying to select it shows why.
    /// </summary>
    public class UnselectableFolderViewModel : TreeItemViewModel
    {
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;
        private readonly string _mCannotSelectReason;

        public UnselectableFolderViewModel(string name, FolderPermission permission, IShowActionMessageCommand showActionMessageCommand, string cannotSelectReason)
            : base(name, permission)
        {
            // Both checks fail at construction, so the select command later never meets a missing
            // service or reason.
            _mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException(nameof(showActionMessageCommand));
            _mCannotSelectReason = cannotSelectReason ?? throw new ArgumentNullException(nameof(cannotSelectReason));
        }

        public override bool IsSelectable => false;

        /// <summary>
        /// A new command is built on each read; it can always execute, so clicking still responds
        /// with the warning.
        /// </summary>
        public override ICommand TryToSelectCommand => new RelayCommand(o => true, o => _mShowActionMessageCommand.Show(_mCannotSelectReason, ActionMessageType.Warning));
    }
}
