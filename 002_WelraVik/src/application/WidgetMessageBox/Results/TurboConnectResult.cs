namespace WelraVik.application.WidgetMessageBox.Results
{
	/// <summary>
	/// Immutable result pairing the dialog outcome with the user's choice to suppress the message
	/// next time.
	/// </summary>
	public class TurboConnectResult
	{
		public TurboConnectResult(bool widgetMessageResult, bool doNotShowMessageAgain)
		{
			WidgetMessageResult = widgetMessageResult;
			DoNotShowMessageAgain = doNotShowMessageAgain;
		}

		/// <summary>
		/// Was the message box resolved with true/false.
		/// </summary>
		public bool WidgetMessageResult { get; }

		/// <summary>
		/// Should the message not be shown again.
		/// </summary>
		public bool DoNotShowMessageAgain { get; }
	}
}
