/*
 * Backs the dialog that names and creates a new folder under a chosen parent. Initialize must run
 * first: it sets the parent and the length cap, clears earlier errors and loads the default name.
 * Until then the cap is zero, so any non-empty name set earlier is cut to empty. The create
 * command trims the name and asks the folder-creation command to make the folder. On success the
 * dialog is asked to close with true. On failure the first error is shown, stored for GetErrors
 * and announced through ErrorsChanged. Cancel closes with false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using WelraVik.application.Utils;
using WelraVik.Properties;
using ActionMessageType = WelraVik.application.ActionMessages.Model.ActionMessageType;


namespace WelraVik.application.FolderPicker.ViewModels.CreateNewFolderViewModels
{
    public class CreateNewFolderViewModel : CreateNewFolderViewModelBase
    {
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;
        private readonly ICreateFolderCommand _mCreateNewFolderCommand;
        private IEnumerable _mValidationErrors;
        private SelecteableFolderViewModel _mSelectedParent;
        private int _mMaxFolderNameLength;
        private string _mNewFolderName;

        public CreateNewFolderViewModel(IShowActionMessageCommand showActionMessageCommand, ICreateFolderCommand createNewFolderCommand)
        {
            _mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException(nameof(showActionMessageCommand));
            _mCreateNewFolderCommand = createNewFolderCommand ?? throw new ArgumentNullException(nameof(createNewFolderCommand));
        }

        public override string NewFolderName
        {
            get => _mNewFolderName;
            set
            {
                _mNewFolderName = value;
                // Example: with a cap of 10, a 12-character name keeps its first 10 characters and
                // shows a warning. A null value throws here.
                if (_mNewFolderName.Length > _mMaxFolderNameLength)
                {
                    _mNewFolderName = _mNewFolderName.Substring(0, _mMaxFolderNameLength);
                    _mShowActionMessageCommand.Show(Resources.FolderPickerPathLengthLimitReached_Message, ActionMessageType.Warning);
                }

                OnPropertyChanged(nameof(NewFolderName));
            }
        }

        public override SelecteableFolderViewModel Parent => _mSelectedParent;

        public override bool HasErrors { get; set; }

        /// <summary>
        /// Each read of this property builds a new RelayCommand, and that command can always
        /// execute.
        /// </summary>
        public override ICommand CreateFolderCommand => new RelayCommand(o => true, o => CreateFolder());

        private void CreateFolder()
        {
            // Assigning through the property applies the length cap again and tells the view about
            // the trimmed text.
            NewFolderName = NewFolderName.Trim();
            var result = _mCreateNewFolderCommand.Create(_mSelectedParent.Path, NewFolderName);

            if (result.IsSuccess)
            {
                RequestClose(true);
                return;
            }

            // Only the first error's message is shown and kept. First() throws if a failed result
            // has an empty Errors list.
            var errorMessage = result.Errors.First().Message;
            _mShowActionMessageCommand.Show(errorMessage, ActionMessageType.Error);
            HasErrors = true;
            _mValidationErrors = new List<string> {errorMessage};
            OnErrorChanged(nameof(NewFolderName));
        }


        public override ICommand CancelCommand => new RelayCommand(o => true, o => Cancel());

        private void Cancel()
        {
            RequestClose(false);
        }


        /// <summary>
        /// Returns the same list whatever propertyName is. It is null after Initialize, until a
        /// create attempt fails.
        /// </summary>
        public override IEnumerable GetErrors(string propertyName)
        {
            return _mValidationErrors;
        }

        public override void Initialize(SelecteableFolderViewModel selectedParent, int maxFolderNameLength)
        {
            HasErrors = false;
            _mValidationErrors = null;
            _mSelectedParent = selectedParent;
            _mMaxFolderNameLength = maxFolderNameLength;
            NewFolderName = Resources.FolderPickerDefaultNewFolderName;
            // Raising ErrorsChanged after the errors are cleared lets bound views drop the error
            // left by an earlier failed attempt.
            OnErrorChanged(nameof(NewFolderName));
        }
    }
}
