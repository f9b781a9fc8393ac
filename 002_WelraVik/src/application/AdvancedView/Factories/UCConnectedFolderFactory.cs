/*
 * Builds connected-folder view models from a parameter object. Every view model it creates gets
 * the same four services, which the factory receives once. The parameter object fixes the drive id
 * and the two paths at construction and carries an optional size that can be set afterwards.
 * Create copies these values into the new view model.
 */
using System;
using Common;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.AdvancedView.ViewModels;
using WelraVik.application.ConnectedFolders;
using WelraVik.application.Utils;

namespace WelraVik.application.AdvancedView.Factories
{
    public class ConnectedFolderVMCreationParameters
    {
        public ConnectedFolderVMCreationParameters(string driveId, string localPath, string remotePath)
        {
            DriveId = driveId;
            LocalPath = localPath;
            RemotePath = remotePath;
        }

        public string DriveId { get; }
        public string LocalPath { get; }
        public string RemotePath { get; }
        /// <summary>
        /// When this is left null, the view model computes the folder size on the first read of
        /// FolderSize. A value here skips that calculation.
        /// </summary>
        public long? Size { get; set; }
    }

    public class UCConnectedFolderFactory : IFactory<UCConnectedFolderVM, ConnectedFolderVMCreationParameters>
    {
        private readonly IOpenFolderInExplorer _mOpenFolderInExplorer;
        private readonly IConnectedFolderFacade _mConnectedFolderFacade;
        private readonly IFolderSizeCalculator _mFolderSizeCalculator;
        private readonly IViewInCloudCommand _mViewInCloudCommand;

        public UCConnectedFolderFactory(IOpenFolderInExplorer openFolderInExplorer, IConnectedFolderFacade connectedFolderFacade, IFolderSizeCalculator folderSizeCalculator, IViewInCloudCommand viewInCloudCommand)
        {
            // Null services are rejected here, and the view model constructor repeats the same
            // checks when Create runs.
            _mOpenFolderInExplorer = openFolderInExplorer ?? throw new ArgumentNullException(nameof(openFolderInExplorer));
            _mConnectedFolderFacade = connectedFolderFacade ?? throw new ArgumentNullException(nameof(connectedFolderFacade));
            _mFolderSizeCalculator = folderSizeCalculator ?? throw new ArgumentNullException(nameof(folderSizeCalculator));
            _mViewInCloudCommand = viewInCloudCommand ?? throw new ArgumentNullException(nameof(viewInCloudCommand));
        }

        public UCConnectedFolderVM Create(ConnectedFolderVMCreationParameters parameters)
        {
            // Object initializers run after the constructor, so the path setters trim the values.
            // LocalPath and RemotePath must not be null because those setters call TrimEnd on
            // them, and an empty drive id makes the constructor throw.
            return new UCConnectedFolderVM(parameters.DriveId, _mOpenFolderInExplorer, _mConnectedFolderFacade, _mFolderSizeCalculator, _mViewInCloudCommand)
            {
                LocalPath = parameters.LocalPath,
                RemotePath = parameters.RemotePath,
                Size = parameters.Size
            };
        }
    }
}
