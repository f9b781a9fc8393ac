/*
 * Event arguments that carry a message box's typed result to the code handling CloseRequested.
 */
using System;

namespace WelraVik.application.WidgetMessageBox
{
    public class WidgetMessageCloseRequestedEventArgs<TResult> : EventArgs
    {
        public WidgetMessageCloseRequestedEventArgs(TResult result)
        {
            Result = result;
        }

        public TResult Result { get; }
    }
}
