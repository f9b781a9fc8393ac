/*
 * Overlay view model whose only behavior is raising CloseRequested with true as its argument,
 * reached either by calling Close directly or through CloseCommand.
 */
using Common;
using Common.Dialog;
using System;
using System.Windows.Input;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class DataRecoveryCompletedOverlayViewModel : ObservableObject, IOverlayViewModel
    {
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        public DataRecoveryCompletedOverlayViewModel()
        {
        }

        public ICommand CloseCommand
        {
            get
            {
                // A new always-executable RelayCommand is built on every read of the property; it
                // forwards to Close, so the command and a direct call raise the same event.
                return new RelayCommand(
                    (_) => true,
                    o =>
                    {
                        Close();
                    });
            }
        }

        public void Close()
        {
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true));
        }
    }
}
