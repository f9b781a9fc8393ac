using System.Windows.Input;
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;

namespace WelraVik.application.FolderPicker.ViewModels
{
    /// <summary>
    /// The message line inside the folder picker: the picker's parts report why a folder cannot be
    /// picked or created here, next to the tree, rather than in the widget behind the dialog.
    /// </summary>
    public class FolderPickerNotificationViewModel : ObservableObject, IViewModel, IShowActionMessageCommand
    {
        private string _mMessage;
        private ActionMessageType _mMessageType;
        private bool _mIsVisible;

        public FolderPickerNotificationViewModel()
        {
            CloseCommand = new RelayCommand(o => true, o => IsVisible = false);
        }

        public string Message
        {
            get => _mMessage;
            private set
            {
                _mMessage = value;
                OnPropertyChanged();
            }
        }

        public ActionMessageType MessageType
        {
            get => _mMessageType;
            private set
            {
                _mMessageType = value;
                OnPropertyChanged();
            }
        }

        public bool IsVisible
        {
            get => _mIsVisible;
            private set
            {
                _mIsVisible = value;
                OnPropertyChanged();
            }
        }

        public ICommand CloseCommand { get; }

        /// <summary>
        /// A new message replaces the one shown.
        /// </summary>
        public void Show(string message, ActionMessageType actionMessageType)
        {
            Message = message;
            MessageType = actionMessageType;
            IsVisible = true;
        }
    }
}
