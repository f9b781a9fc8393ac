/*
 * Pauses with a no-network header, message and confirm label, and confirm closes with false.
 */
using System.Windows.Input;
using Common;
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels.Limitations.NoNetworkLimit
{
    public class NoNetworkLimitCollaborationDialogViewModel : LimitCollaborationDialogViewModel
    {
        public override string ConfirmButtonText => Resources.CollabNoNetworkConfirmButton_Text;

        public NoNetworkLimitCollaborationDialogViewModel(string documentName, string documentPath, string processName) : base(documentName, documentPath, processName)
        {
            // Set here because the base ConfirmCommand is abstract and get-only.
            ConfirmCommand = new RelayCommand(_ => true, _ => RequestClose(false));
        }

        public override string Header => Resources.CollabNoNetworkLimitHeader_Text;

        public override string Message => Resources.CollabNoNetworkLimitMessage_Text;

        public override ICommand ConfirmCommand { get; }
    }
}
