/*
 * Dialog for disabling the smart cache, with the domain name formatted into the message. It
 * carries a checkbox whose state comes back with either answer as an ScdaResult: the action
 * returns true and cancel returns false.
 */
using Common;
using WelraVik.application.WidgetMessageBox.Results;
using WelraVik.Properties;
using System;
using System.Windows;
using System.Windows.Input;

namespace WelraVik.application.WidgetMessageBox.ViewModels.SCDA
{
	public sealed class DisableSmartCacheWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase,
		IWidgetMessageRequestClose<ScdaResult>
	{
		public DisableSmartCacheWidgetMessageBoxViewModel(string domainName)
		{
			Title = Resources.DisableSmartCacheMessageBoxTitle_Text;
			Message = string.Format(Resources.DisableSmartCacheMessageBoxMessage_Text, domainName);
			ActionText = Resources.Continue_Text;
			IsCancelVisible = true;

			CheckboxText = Resources.DisableSmartCacheMessageBoxCheckBox_Text;
			// The checkbox starts checked, so ShouldReenable is true unless the user clears it.
			IsCheckboxChecked = true;

			// IsCheckboxChecked is read when a button is clicked, not when the dialog is built.
			// Both buttons report it, so the caller gets ShouldReenable even on cancel.
			ActionCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<ScdaResult>(new ScdaResult(true, IsCheckboxChecked))));
			CancelCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<ScdaResult>(new ScdaResult(false, IsCheckboxChecked))));
		}

		public event EventHandler<WidgetMessageCloseRequestedEventArgs<ScdaResult>> CloseRequested;

		public override ICommand LearnMoreCommand { get; }
	}
}
