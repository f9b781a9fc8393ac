using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelraVik.IPC.Models;
using WelraVik.Properties;

namespace WelraVik.Utils
{
    /// <summary>
    /// Where the UI keeps its files and settings, and helpers for showing drives.
    /// </summary>
    public static partial class UCUtils
    {
        /// <summary>
        /// The user's settings of the drive (log level, upgrade trigger).
        /// </summary>
        public const string CysavikDriveRegistryPath = @"HKEY_CURRENT_USER\SOFTWARE\Cysavik\Cysavik Drive";

        /// <summary>
        /// The installation's own settings, written by the installer: the 64-bit view first,
        /// then the plain one.
        /// </summary>
        private static readonly string[] InstallationRegistryPaths =
        {
            @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Cysavik\Cysavik Drive",
            @"HKEY_LOCAL_MACHINE\SOFTWARE\Cysavik\Cysavik Drive"
        };

        private const string AllowUsersToManageDrivesValueName = "AllowUsersToManageDrives";
        private const string SilentInstallValueName = "setup.msi.silent";

        /// <summary>
        /// The UI's data folder in the user's local application data. It follows the LOCALAPPDATA
        /// variable, which LogHelper points at the machine-wide folder when running as
        /// LocalSystem.
        /// </summary>
        public static string EgDataStorageDirectory =>
            Path.Combine(Environment.GetEnvironmentVariable("LOCALAPPDATA")
                         ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Cysavik", "Cysavik Drive");

        public static string LogFolder => Path.Combine(EgDataStorageDirectory, "Logs");

        /// <summary>
        /// Whether the administrator lets users add, change and remove drives (allowed unless the
        /// installation turns it off).
        /// </summary>
        public static bool GetAllowUsersToManageDrivesFlag()
        {
            return !(ReadInstallationValue(AllowUsersToManageDrivesValueName) is int allowed) || allowed != 0;
        }

        /// <summary>
        /// Whether the drive was installed without user interaction (e.g. pushed by an
        /// administrator), in which case onboarding windows are not shown.
        /// </summary>
        public static bool IsSilentInstall()
        {
            object value = ReadInstallationValue(SilentInstallValueName);
            return value is int flag ? flag != 0 : value is string text && (text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The server address shown for a domain, e.g. "acme.cysavik.com" gives
        /// "https://acme.cysavik.com".
        /// </summary>
        public static string CreateServerNameFromDomain(string domain)
        {
            return "https://" + domain;
        }

        public static Drive GetDriveFromListById(IEnumerable<Drive> drives, string driveId)
        {
            return drives?.FirstOrDefault(drive => drive.DriveId == driveId);
        }

        /// <summary>
        /// The local path of a cloud file on the drive: drive letter plus the path below the
        /// drive's mount point, e.g. "/Shared/Team/a.txt" on drive "E:" mounted at "/Shared" gives
        /// "E:\Team\a.txt".
        /// </summary>
        public static string GetFileNameToDisplay(Drive drive, string remotePath)
        {
            return FileSystemUtils.GetPathWithoutMountPoint(drive.Letter, drive.MountPoint, PathUtils.NormalizePath(remotePath));
        }

        /// <summary>
        /// The distinct (user name, cloud domain) pairs of the mounted drives.
        /// </summary>
        public static HashSet<Tuple<string, string>> GetUserOnDomainDrivesSet(IReadOnlyCollection<Drive> drives)
        {
            return new HashSet<Tuple<string, string>>((drives ?? new List<Drive>())
                .Where(drive => drive.DriveStatus == DriveStatus.Mounted)
                .Select(drive => Tuple.Create(drive.Username,
                    string.IsNullOrEmpty(drive.ActualCysavikDomain) ? drive.Domain : drive.ActualCysavikDomain)));
        }

        /// <summary>
        /// The connection state to show, given that Core may still report a connected state
        /// for a drive that is no longer mounted: an unmounted drive shows as disconnected (in
        /// its kind), a wiped one as no longer tied to its account.
        /// </summary>
        public static DriveConnectionState GetCorrectedDriveConnectionState(DriveStatus driveStatus, DriveConnectionState connectionState)
        {
            if (driveStatus == DriveStatus.Wiped)
            {
                return DriveConnectionState.Disassociated;
            }

            if (driveStatus == DriveStatus.Mounted || driveStatus == DriveStatus.Disconnecting)
            {
                return connectionState;
            }

            switch (connectionState)
            {
                case DriveConnectionState.Connected:
                case DriveConnectionState.TurboConnected:
                case DriveConnectionState.TurboConnectedOffline:
                    return DriveConnectionState.NotConnected;
                case DriveConnectionState.MassConfigurationDriveConnected:
                case DriveConnectionState.MassConfigurationDriveTurboConnected:
                case DriveConnectionState.MassConfigurationDriveTurboOffline:
                    return DriveConnectionState.MassConfigurationDriveDisconnected;
                case DriveConnectionState.SmartCacheConnected:
                    return DriveConnectionState.SmartCacheDisconnected;
                default:
                    return connectionState;
            }
        }

        /// <summary>
        /// The state of a drive in words: a change under way (connecting, disconnecting,
        /// removing) first, else its corrected connection state.
        /// </summary>
        public static string GetConnectionStateText(DriveStatus driveStatus, DriveConnectionState connectionState)
        {
            switch (driveStatus)
            {
                case DriveStatus.Connecting:
                    return Resources.ManageDrivesConnecting_Text;
                case DriveStatus.Disconnecting:
                    return Resources.ManageDrivesDisconnecting_Text;
                case DriveStatus.Removing:
                    return Resources.ManageDrivesRemoving_Text;
            }

            switch (GetCorrectedDriveConnectionState(driveStatus, connectionState))
            {
                case DriveConnectionState.Connected:
                case DriveConnectionState.MassConfigurationDriveConnected:
                case DriveConnectionState.SmartCacheConnected:
                    return Resources.ManageDrivesConnected_Text;
                case DriveConnectionState.TurboConnected:
                case DriveConnectionState.MassConfigurationDriveTurboConnected:
                    return Resources.ManageDrivesTurboConnected_Text;
                case DriveConnectionState.TurboConnectedOffline:
                case DriveConnectionState.MassConfigurationDriveTurboOffline:
                    return Resources.ManageDrivesTurboOfflineConnected_Text;
                default:
                    return Resources.ManageDrivesNotConnected_Text;
            }
        }

        private static object ReadInstallationValue(string valueName)
        {
            foreach (string keyPath in InstallationRegistryPaths)
            {
                if (RegHelper.TryGetValue(keyPath, valueName, null, out object value))
                {
                    return value;
                }
            }

            return null;
        }
    }
}
