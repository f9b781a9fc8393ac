/*
 * Confirmation dialog for disconnecting and configuring a drive, with its title, message and
 * action label taken from resources and a visible cancel button. Both commands can always execute;
 * each click raises CloseRequested, with true from the action and false from cancel.
 */
using Common;
using WelraVik.Properties;
using System;
using System.Windows;

namespace WelraVik.application.WidgetMessageBox.ViewModels.ManageDrives
{
	public sealed class ConfigureDriveWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase,
		IWidgetMessageRequestClose<bool>
	{
		public ConfigureDriveWidgetMessageBoxViewModel()
		{
			Title = Resources.ManageDrivesDisconnectAndConfigureTitle_Text;
			Message = Resources.ManageDrivesDisconnectAndConfigureMessage_Text;
			ActionText = Resources.ManageDrivesDisconnectAndConfigureAction_Text;
			IsCancelVisible = true;

			ActionCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(true)));
			CancelCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke( this, new WidgetMessageCloseRequestedEventArgs<bool>(false)));
		}

		public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;
	}
}
