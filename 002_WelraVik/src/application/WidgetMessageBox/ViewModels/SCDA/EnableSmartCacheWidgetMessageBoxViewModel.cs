/*
 * Dialog for enabling the smart cache, returning an ScdaResult: the action returns true and cancel
 * returns false. A flag switches the title and message to the text used after a sticky fallback.
 */
using Common;
using WelraVik.application.WidgetMessageBox.Results;
using WelraVik.Properties;
using System;
using System.Windows;
using System.Windows.Input;

namespace WelraVik.application.WidgetMessageBox.ViewModels.SCDA
{
	public sealed class EnableSmartCacheWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase,
		IWidgetMessageRequestClose<ScdaResult>
	{
		public EnableSmartCacheWidgetMessageBoxViewModel(string domainName, bool afterStickyFallback = false)
		{
			// When afterStickyFallback is true, the fallback title and message are used and
			// domainName is not used at all.
			Title = afterStickyFallback ? Resources.EnableSmartCacheAfterFallbackMessageBoxTitle_Text : Resources.EnableSmartCacheMessageBoxTitle_Text;
			if (afterStickyFallback)
				Message = Resources.EnableSmartCacheAfterFallbackMessageBoxMessage_Text;
			else
				Message = string.Format(Resources.EnableSmartCacheMessageBoxMessage_Text, domainName);
			ActionText = Resources.Continue_Text;
			IsCancelVisible = true;

			// Each ScdaResult keeps its default ShouldReenable of false, because this dialog sets
			// up no checkbox.
			ActionCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<ScdaResult>(new ScdaResult(true))));
			CancelCommand = new RelayCommand( _ => true, _ => CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<ScdaResult>(new ScdaResult(false))));
		}

		public event EventHandler<WidgetMessageCloseRequestedEventArgs<ScdaResult>> CloseRequested;

		public override ICommand LearnMoreCommand { get; }
	}
}
