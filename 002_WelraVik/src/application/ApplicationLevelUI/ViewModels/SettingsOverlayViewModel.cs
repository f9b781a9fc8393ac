/*
 * Wraps a settings view model so it can be shown as an overlay; CloseCommand raises CloseRequested
 * with true, and the constructor stores the given view model as is.
 */
using Common;
using Common.Dialog;
using WelraVik.application.Settings.ViewModels;
using System;
using System.Windows.Input;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class SettingsOverlayViewModel : IOverlayViewModel
    {
        public WelraVik.application.Settings.ViewModels.SettingsViewModelBase SettingsViewModel { get; }

        public event EventHandler<DialogCloseRequestedEventArgs>? CloseRequested;

        public SettingsOverlayViewModel(SettingsViewModelBase settingsViewModel)
        {
            SettingsViewModel = settingsViewModel;

        }

        public ICommand CloseCommand
        {
            get
            {
                // A new always-executable command is built on every read; closing does not touch
                // SettingsViewModel.
                return new RelayCommand(
                    (_) => true,
                    o =>
                    {
                        CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true));
                    }
                );
            }
        }

    }
}
