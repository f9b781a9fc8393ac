/*
 * Confirmation dialog for clearing the cache, with its title, message and button text taken from
 * resources and a visible cancel button. Both commands can always execute; the action raises
 * CloseRequested with true and cancel raises it with false.
 */
using Common;
using WelraVik.Properties;
using System;
using System.Windows;

namespace WelraVik.application.WidgetMessageBox.ViewModels.SCDA
{
	public sealed class ClearABCCacheWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase,
		IWidgetMessageRequestClose<bool>
	{
		public ClearABCCacheWidgetMessageBoxViewModel()
		{
			Title = Resources.ABCClearCacheConfirmTitle_Text;
			Message = Resources.ABCClearCacheConfirmMessage_Text;
			ActionText = Resources.ABCClearCacheConfirmButton_Text;
			IsCancelVisible = true;

			ActionCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(true)));
			CancelCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(false)));
		}

		public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;
	}
}
