/*
 * Holds the document name and path shown by the setup-required dialog, plus a callout view model
 * and a ShouldSaveSetting flag that starts false. It does not close any window itself: its close
 * command only raises CloseRequested, and whoever listens decides what to do.
 */
using System;
using System.Windows.Input;
using Common;
using Common.Dialog;
using WelraVik.application.Callouts.ViewModels;
using WelraVik.application.CollaborationMode.ViewModels.Callouts;

namespace WelraVik.application.CollaborationMode.ViewModels
{
    public class ShowCollabSetupRequiredDialogViewModel : IDialogRequestClose
    {
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        public ShowCollabSetupRequiredDialogViewModel(string documentName, string documentPath)
        {
            // Null and empty strings are rejected, but whitespace-only values are accepted.
            if (string.IsNullOrEmpty(documentName))
            {
                throw new ArgumentException($"'{nameof(documentName)}' cannot be null or empty.", nameof(documentName));
            }

            if (string.IsNullOrEmpty(documentPath))
            {
                throw new ArgumentException($"'{nameof(documentPath)}' cannot be null or empty.", nameof(documentPath));
            }

            this.DocumentName = documentName;
            this.DocumentPath = documentPath;
            this.ShouldSaveSetting = false;
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand, and the command can always
        /// execute.
        /// </summary>
        public ICommand CloseCommand => new RelayCommand((o) => true, (o) => { this.Close(); });

        private void Close()
        {
            // With no subscriber the event is null, so the command does nothing.
            this.CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(false));
        }

        public string DocumentName { get; protected set; }
        public string DocumentPath { get; protected set; }

        /// <summary>
        /// One callout instance is created per view model and kept for its lifetime.
        /// </summary>
        public CalloutViewModelBase CollabProviderCallout { get; } = new MakeSureCysavikIsSourceCalloutViewModel();
        public bool ShouldSaveSetting { get; set; }
    }
}
