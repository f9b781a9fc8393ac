namespace WelraVik.application.WidgetMessageBox.Results
{
	/// <summary>
	/// Result of the smart-cache dialogs. It is immutable once built.
	/// </summary>
	public class ScdaResult
	{
		public ScdaResult(bool widgetMessageResult, bool shouldReenable = false)
		{
			WidgetMessageResult = widgetMessageResult;
			ShouldReenable = shouldReenable;
		}

		/// <summary>
		/// Was the message box resolved with true/false.
		/// </summary>
		public bool WidgetMessageResult { get; }

		/// <summary>
		/// Should SCDA be reenabled. This property has no significance for Enable SCDA MB.
		/// </summary>
		public bool ShouldReenable { get; }
	}
}
