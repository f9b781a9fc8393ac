/*
 * Confirmation dialog for disconnecting a drive that still has files in active sync, with a
 * visible cancel button. The action closes the dialog with true and cancel closes it with false.
 */
using Common;
using WelraVik.Properties;
using WelraVik.Utils;
using System;
using System.Windows;

namespace WelraVik.application.WidgetMessageBox.ViewModels.ManageDrives
{
	public sealed class DisconnectDriveWithFilesInActiveSyncWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase,
		IWidgetMessageRequestClose<bool>
	{
		public DisconnectDriveWithFilesInActiveSyncWidgetMessageBoxViewModel(string driveLabel, int numberOfFilesInActiveSync)
		{
			// The file count picks the plural resource for both the title and the message. It is
			// format argument 0 in each, and the message also takes the drive label as argument 1.
			// For example, a count of 1 and a count of 5 can load different texts.
			Title = string.Format(PluralHelper.GetPluralForm("ManageDrivesDisconnectPendingTitle_Text", numberOfFilesInActiveSync), numberOfFilesInActiveSync);
			Message = string.Format(PluralHelper.GetPluralForm("ManageDrivesDisconnectPendingMessage_Text", numberOfFilesInActiveSync), numberOfFilesInActiveSync, driveLabel);
			ActionText = Resources.ManageDrivesDisconnectPendingAction_Text;
			IsCancelVisible = true;

			ActionCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(true)));
			CancelCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(false)));
		}

		public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;
	}
}
