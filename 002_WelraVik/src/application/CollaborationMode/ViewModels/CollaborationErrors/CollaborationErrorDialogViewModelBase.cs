/*
 * Abstract base for the collaboration error dialogs. Subclasses supply the setting key, header,
 * message and whether the save-setting option is visible, and may override the button texts. The
 * base builds a confirm command and raises CloseRequested with the chosen result.
 * ShouldSaveSetting is a plain flag that raises no change notification.
 */
using System;
using System.Windows.Input;
using Common;
using Common.Dialog;
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    public abstract class CollaborationErrorDialogViewModelBase : ObservableObject, IDialogRequestClose
    {
        public CollaborationErrorDialogViewModelBase()
        {
            // The command can always execute and closes with false; subclasses that need another
            // result call RequestClose themselves.
            ConfirmCommand = new RelayCommand(_ => true, _ => RequestClose(false));
        }

        public abstract string SettingName { get; }

        public abstract bool IsSaveSettingVisibile { get; }

        public abstract string Header { get; }

        public abstract string Message { get; }

        public bool ShouldSaveSetting { get; set; }

        public virtual string ConfirmButtonText => Resources.Continue_Text;

        public ICommand ConfirmCommand { get; }

        public virtual string LearnMoreText => Resources.LearnMore_Text;

        /// <summary>
        /// Never assigned here, so it stays null unless a subclass overrides it.
        /// </summary>
        public virtual ICommand LearnMoreCommand { get; }

        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        protected void RequestClose(bool result)
        {
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(result));
        }
    }
}
