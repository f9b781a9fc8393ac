/*
 * Abstract base for the collaboration limit dialogs. It stores the document name, path and process
 * name, and raises CloseRequested with the result its subclass passes in. Unlike the error-dialog
 * base, it is not observable, and it leaves the confirm command to each subclass.
 */
using System;
using System.Windows.Input;
using Common.Dialog;

namespace WelraVik.application.CollaborationMode.ViewModels.Limitations
{
    public abstract class LimitCollaborationDialogViewModel : IDialogRequestClose
    {
        protected LimitCollaborationDialogViewModel(string documentName, string documentPath, string processName)
        {
            DocumentName = documentName;
            DocumentPath = documentPath;
            ProcessName = processName;
        }

        public abstract string Header { get; }
        public abstract string Message { get; }

        /// <summary>
        /// Subclasses may replace the name and path, but no change notification is raised when they
        /// do.
        /// </summary>
        public string DocumentName { get; protected set; }
        public string DocumentPath { get; protected set; }
        public abstract string ConfirmButtonText { get; }
        public string ProcessName { get; }

        public abstract ICommand ConfirmCommand { get; }
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;
        /// <summary>
        /// Virtual, so a subclass can change how closing is raised; with no subscribers, nothing
        /// happens.
        /// </summary>
        protected virtual void RequestClose(bool result)
        {
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(result)); 
        }
    }
}
