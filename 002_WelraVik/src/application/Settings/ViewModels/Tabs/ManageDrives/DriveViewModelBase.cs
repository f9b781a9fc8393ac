/*
 * Declares the bindable state and menu commands of one drive row as virtual auto-properties with
 * protected setters on an observable base. On a plain instance every value stays at its default of
 * false, null or zero, and setting one raises no change notification. DriveViewModel overrides
 * most of these with computed getters and fills the commands through the protected setters in its
 * constructor.
 */
using System.Windows;
using System.Windows.Input;
using Common;

namespace WelraVik.application.Settings.ViewModels.Tabs.ManageDrives
{
    public class DriveViewModelBase : ObservableObject
    {
        public virtual string Label { get; protected set; }

        public virtual string Domain { get; protected set; }

        public virtual string MassConfigurationText { get; protected set; }

        public virtual string MassConfigurationToolTipText { get; protected set; }
        
        public virtual bool IsDriveConnected { get; protected set; }

        public virtual bool IsSmartCacheConnected { get; protected set; }

        public virtual bool ShowGrayABCIcon { get; protected set; }

        public virtual bool IsMassConfiguration { get; protected set; }

        public virtual bool ShowAdvancedOption { get; protected set; }

        public virtual bool ShowDisconnectOption { get; protected set; }

        public virtual bool ShowRemoveOption { get; protected set; }

        public virtual bool ShowConnectedOption { get; protected set; }

        /// <summary>
        /// Holds the numeric value of the drive's connection state enum, so views compare against
        /// ints rather than the enum type.
        /// </summary>
        public virtual int ConnectionState { get; protected set; }

        public virtual bool ShowDisableSmartCacheOption { get; protected set; }
        
        public virtual bool ShowEnableSmartCacheOption { get; protected set; }
        
        public virtual bool ShowClearCacheOption { get; protected set; }

        /// <summary>
        /// DriveViewModel overrides this with a setter that only raises a change, so assigning it
        /// there stores nothing.
        /// </summary>
        public virtual bool IsClearCacheInProgress { get; protected set; }

        public virtual string DriveStateText { get; protected set; }

        public virtual string TurboToolTipText { get; protected set; }

        public virtual bool IsSmartCacheUpgradeLinkEnabled { get; protected set; }

        /// <summary>
        /// Typed as ICommand so any implementation can be assigned; DriveViewModel assigns
        /// RelayCommands whose can-execute check always returns true.
        /// </summary>
        public virtual ICommand RemoveCommand
        {
            get; protected set;
        }

        public virtual ICommand ConfigureCommand
        {
            get; protected set;
        }

        public virtual ICommand OpenFolderCommand
        {
            get; protected set;
        }

        public virtual ICommand ReconnectCommand
        {
            get; protected set;
        }

        public virtual ICommand DisconnectCommand
        {
            get; protected set;
        }

        public virtual ICommand ConnectCommand
        {
            get; protected set;
        }

        public virtual ICommand AdvancedViewCommand
        {
            get;
            protected set;
        }

        public virtual ICommand DisableSmartCacheCommand
        {
            get;
            protected set;
        }
        
        public virtual ICommand EnableSmartCacheCommand 
        { 
            get; protected set;
        }

        public virtual ICommand ClearCacheMenuItemCommand
        {
            get; protected set;
        }
    }
}
