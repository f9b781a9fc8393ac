using System;

namespace Common.Dialog
{
    /// <summary>
    /// Exposes behaviors that would usually be expected of a dialog box type of view model.
    /// </summary>
    public interface IDialogRequestClose
    {
        /// <summary>
        /// Raised by the view model to ask its view to close, with an optional result.
        /// </summary>
        event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;
    }
}
