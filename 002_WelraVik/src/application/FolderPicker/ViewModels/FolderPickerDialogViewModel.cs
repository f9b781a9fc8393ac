/*
 * Wraps a FolderPickerViewModel, built by the injected factory, as a closable dialog. The
 * constructor passes this dialog, an IProceedCommand, in the create parameters. When Proceeed is
 * called with a path, the path is stored in SelectedPath and CloseRequested is raised with true.
 * Disposing the dialog disposes the wrapped picker view-model at most once.
 */
using Common;
using Common.Dialog;
using WelraVik.application.FolderPicker.Commands;
using WelraVik.application.FolderPicker.Factories;
using System;

namespace WelraVik.application.FolderPicker.ViewModels
{
    /// <summary>
    /// ViewModel to combine <see cref="WelraVik.application.FolderPicker.ViewModels.FolderPickerViewModel"/> titlebar and contents, that can both close this dialog.
    /// </summary>
    public class FolderPickerDialogViewModel : IFolderPickerDialogViewModel, IDialogRequestClose, IViewModel, IDisposable, IProceedCommand
    {
        #region Data

        /// <summary>
        /// Set by the first Dispose call, so any later call returns early and the picker is not
        /// disposed twice.
        /// </summary>
        private bool _mDisposed;

        #endregion

        #region Constructors

        public FolderPickerDialogViewModel(
            string header,
            IFactory<FolderPickerViewModel, FolderPickerViewModelCreateParameters> folderPickerViewModelFactory,
            IDispatcher dispatcher)
        {
            FolderPickerViewModel =
                folderPickerViewModelFactory.Create(new FolderPickerViewModelCreateParameters(header, this, dispatcher));
        }

        #endregion

        #region IDialogRequestClose Implementation

        /// <summary>
        /// Sorts of like an event for the view to handle directly / automatically close the view
        /// </summary>
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        #endregion

        #region IFolderPickerDialogViewModel Implementation

        public FolderPickerViewModel FolderPickerViewModel { get; private set; }

        #endregion

        #region IProceedCommand Implementation

        public void Proceeed(string path)
        {
            // SelectedPath is set before the event is raised, so a handler that reads it on close
            // sees the chosen path.
            SelectedPath = path;
            // If nothing has subscribed, the path is still stored but no close is requested.
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true));
        }

        public string SelectedPath { get; private set; }

        #endregion

        #region IDisposable Implementation

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing)
        {
            if (_mDisposed)
            {
                return;
            }

            if (disposing)
            {
                // The picker was created in this dialog's constructor, so the dialog disposes it.
                FolderPickerViewModel.Dispose();
            }

            _mDisposed = true;
        }

        #endregion
    }
}
