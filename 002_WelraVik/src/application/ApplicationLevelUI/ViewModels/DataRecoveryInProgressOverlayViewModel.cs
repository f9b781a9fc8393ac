/*
 * Overlay view model with no commands and no state; the only way to dismiss it is for code to call
 * Close, which raises CloseRequested with true when anyone has subscribed.
 */
using Common;
using Common.Dialog;
using System;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class DataRecoveryInProgressOverlayViewModel : ObservableObject, IOverlayViewModel
    {
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        public DataRecoveryInProgressOverlayViewModel()
        {
        }

        public void Close()
        {
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true));
        }
    }
}
