namespace WelraVik.application.WidgetMessageBox.Results
{
	/// <summary>
	/// Immutable result pairing the dialog outcome with the choice to ignore all skips.
	/// </summary>
	public class IgnoreUploadResult
	{
		public IgnoreUploadResult(bool widgetMessageResult, bool ShouldIgnoreAllSkips)
		{
			WidgetMessageResult = widgetMessageResult;
			// The parameter shares the property's name, so this. is needed to assign the property.
			this.ShouldIgnoreAllSkips = ShouldIgnoreAllSkips;
		}

		/// <summary>
		/// Was the message box resolved with true/false.
		/// </summary>
		public bool WidgetMessageResult { get; }

		/// <summary>
		/// Should all skips be ignored.
		/// </summary>
		public bool ShouldIgnoreAllSkips { get; }
	}
}
