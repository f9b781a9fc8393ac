/*
 * Carries the optional dialog result that a view model sends when it asks its dialog to close.
 */
using System;

namespace Common.Dialog
{
    public class DialogCloseRequestedEventArgs : EventArgs
    {
        public DialogCloseRequestedEventArgs(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool? DialogResult { get; }
    }
}
