/*
 * Builds a connected folder's tooltip text from three paths that must be present. A null or empty
 * argument throws ArgumentException before any value is stored.
 */
using WelraVik.Utils;
using System;

namespace WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders
{
    public class ConnectedFolderToolTipViewModel : ConnectedFolderToolTipViewModelBase
    {
        public ConnectedFolderToolTipViewModel(string remotePath,
                                               string driveName,
                                               string desktopPath)
        {
            if (string.IsNullOrEmpty(remotePath))
            {
                throw new ArgumentException($"'{nameof(remotePath)}' cannot be null or empty.", nameof(remotePath));
            }

            if (string.IsNullOrEmpty(driveName))
            {
                throw new ArgumentException($"'{nameof(driveName)}' cannot be null or empty.", nameof(driveName));
            }

            if (string.IsNullOrEmpty(desktopPath))
            {
                throw new ArgumentException($"'{nameof(desktopPath)}' cannot be null or empty.", nameof(desktopPath));
            }

            // The remote path is turned into cloud path form and then loses every trailing slash,
            // so a result of "/Docs//" becomes "/Docs".
            RemotePath = PathUtils.ConvertToCloudPath(remotePath).TrimEnd('/');
            DriveName = driveName;
            // The value stored is what WelnovelPath.GetDirectoryName returns for the desktop path,
            // not the path as given.
            DesktopPath = WelnovelPath.GetDirectoryName(desktopPath);
        }
    }
}
