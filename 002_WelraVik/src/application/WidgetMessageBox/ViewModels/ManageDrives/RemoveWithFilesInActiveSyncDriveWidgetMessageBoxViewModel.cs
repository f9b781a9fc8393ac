/*
 * Confirmation dialog for removing a drive that still has files in active sync, with a visible
 * cancel button. The action closes the dialog with true and cancel closes it with false.
 */
using Common;
using WelraVik.Properties;
using WelraVik.Utils;
using System;
using System.Windows;

namespace WelraVik.application.WidgetMessageBox.ViewModels.ManageDrives
{
	public sealed class RemoveWithFilesInActiveSyncDriveWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase,
		IWidgetMessageRequestClose<bool>
	{
		public RemoveWithFilesInActiveSyncDriveWidgetMessageBoxViewModel(string driveLabel, int numberOfFilesInActiveSync)
		{
			// Only the message varies with the file count. The title here is a fixed resource.
			Title = Resources.ManageDrivesRemoveDrivePendingTitle_Text;
			// The count selects the plural message form and is format argument 0; the drive label
			// is argument 1.
			Message = string.Format(PluralHelper.GetPluralForm("ManageDrivesRemoveDrivePendingMessage_Text", numberOfFilesInActiveSync), numberOfFilesInActiveSync, driveLabel);
			ActionText = Resources.ManageDrivesRemoveDriveAction_Text;
			IsCancelVisible = true;

			ActionCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(true)));
			CancelCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(false)));
		}

		public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;
	}
}
