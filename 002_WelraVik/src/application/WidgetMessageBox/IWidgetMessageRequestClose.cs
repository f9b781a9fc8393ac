using System;

namespace WelraVik.application.WidgetMessageBox
{
    /// <summary>
    /// A message box view model of any result type, as its owner holds it for the view.
    /// </summary>
    public interface IWidgetMessageRequestClose
    {
    }

    public interface IWidgetMessageRequestClose<TResult> : IWidgetMessageRequestClose
    {
        /// <summary>
        /// Carries the typed result when the message box asks to close.
        /// </summary>
        event EventHandler<WidgetMessageCloseRequestedEventArgs<TResult>> CloseRequested;
    }
}
