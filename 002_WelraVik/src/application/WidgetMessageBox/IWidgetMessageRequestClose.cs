using System;

namespace WelraVik.application.WidgetMessageBox
{
    public interface IWidgetMessageRequestClose<TResult> : IWidgetMessageRequestClose
    {
        /// <summary>
        /// Carries the typed result when the message box asks to close.
        /// </summary>
        event EventHandler<WidgetMessageCloseRequestedEventArgs<TResult>> CloseRequested;
    }
}
