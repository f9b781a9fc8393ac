/*
 * Confirmation dialog for disconnecting and removing a drive, with a visible cancel button. The
 * drive label is formatted into the message as argument 0. The action closes the dialog with true
 * and cancel closes it with false; both commands can always execute.
 */
using Common;
using WelraVik.Properties;
using System;
using System.Windows;

namespace WelraVik.application.WidgetMessageBox.ViewModels.ManageDrives
{
	public sealed class RemoveDriveWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase,
		IWidgetMessageRequestClose<bool>
	{
		public RemoveDriveWidgetMessageBoxViewModel(string driveLabel)
		{
			Title = Resources.ManageDrivesDisconnectAndRemoveTitle_Text;
			Message = string.Format(Resources.ManageDrivesDisconnectAndRemoveMessage_Text, driveLabel);
			ActionText = Resources.ManageDrivesRemoveDriveAction_Text;
			IsCancelVisible = true;

			ActionCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(true)));
			CancelCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(false)));
		}

		public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;
	}
}
