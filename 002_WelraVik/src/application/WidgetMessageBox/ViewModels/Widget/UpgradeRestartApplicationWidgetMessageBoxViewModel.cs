/*
 * Dialog offering to restart the application for a pending upgrade. The action, labelled restart
 * now, closes the dialog with true, and cancel, labelled restart later, closes it with false.
 */
using Common;
using WelraVik.Properties;
using System;
using System.Windows;

namespace WelraVik.application.WidgetMessageBox.ViewModels.Widget
{
	public class UpgradeRestartApplicationWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase,
		IWidgetMessageRequestClose<bool>
	{
		public UpgradeRestartApplicationWidgetMessageBoxViewModel()
		{
			Title = Resources.PendingUpgrade_Title;
			Message = Resources.PendingUpgrade_Message;
			ActionText = Resources.RestartNow_Text;
			IsCancelVisible = true;
			// The cancel button gets its own label, so declining reads as restart later rather
			// than plain cancel.
			CancelText = Resources.RestartLater_Text;

			ActionCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(true)));
			CancelCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke( this, new WidgetMessageCloseRequestedEventArgs<bool>(false)));
		}

		public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;
	}
}
