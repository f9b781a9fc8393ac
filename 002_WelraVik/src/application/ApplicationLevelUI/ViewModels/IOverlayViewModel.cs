/*
 * Describes an overlay view model that can ask to be closed through its CloseRequested event.
 */
using System;
using Common.Dialog;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public interface IOverlayViewModel
    {
        event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;
    }
}
