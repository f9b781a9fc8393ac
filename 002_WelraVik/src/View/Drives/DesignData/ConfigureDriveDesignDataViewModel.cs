/*
 * Design-time view model that fills the drive configuration fields with fixed sample values and a
 * sample collaboration settings model, and can raise a close request whose result is false.
 */
using System;
using System.Collections.Generic;
using WelraVik.application.Drives.ViewModels;
using WelraVik.application.WidgetMessageBox;
using WelraVik.View.CollaborationModeSettings.DesignData;

namespace WelraVik.View.Drives.DesignData
{
    public class ConfigureDriveDesignDataViewModel : ConfigureDriveViewModelBase, IWidgetMessageRequestClose<bool>, IWidgetMessageRequestClose
    {
        public ConfigureDriveDesignDataViewModel()
        {
            Username = "user@examplecorp.example";
            Domain = "examplecorp.example";
            ServerName = "Examplecorp File Server";
            // The sample Letter set below is one of these four choices.
            DriveLetters = new List<string> { "W:", "X:", "Y:", "Z:" };
            Label = "examplecorp";
            Letter = "X:";
            MountPoint = "";
            CollaborationSettings = new CollaborationSettingsDesignDataViewModel();
            IsMassDeployed = false;
        }

        public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;

        private void RequestClose()
        {
            // Raises CloseRequested with false as its result; with no subscribers, the
            // null-conditional call does nothing.
            CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(false));
        }
    }
}
