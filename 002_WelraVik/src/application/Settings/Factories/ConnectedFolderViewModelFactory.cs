/*
 * Builds ConnectedFolderViewModel instances for the connected folders query. Five service
 * dependencies are received once and handed to every view model it creates, so all folders share
 * the same explorer opener, facade, event logger, view-in-cloud command and message command.
 * Per-folder values come from the creation parameters, which have already checked their strings
 * for null or empty values.
 */
using Common;
using WelraVik.application.ConnectedFolders;
using WelraVik.application.ConnectedFolders.EventLogger;
using WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders;
using WelraVik.application.Utils;
using System;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.ActionMessages.Commands;

namespace WelraVik.application.Settings.Factories
{
    public class ConnectedFolderViewModelFactory : IFactory<ConnectedFolderViewModel, ConnectedFolderViewModelCreationParameters>
    {
        private readonly IOpenFolderInExplorer _mOpenFolderInExplorer;
        private readonly IConnectedFolderFacade _mConnectedFolderFacade;
        private readonly IConnectedFoldersEventLogger _mConnectedFoldersEventLogger;
        private readonly IViewInCloudCommand _mViewInCloudCommand;
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;

        /// <summary>
        /// Each dependency is checked here, so Create never passes a null service into a view
        /// model.
        /// </summary>
        public ConnectedFolderViewModelFactory(
            IOpenFolderInExplorer openFolderInExplorer,
            IConnectedFolderFacade connectedFolderFacade,
            IConnectedFoldersEventLogger connectedFoldersEventLogger,
            IViewInCloudCommand viewInCloudCommand,
            IShowActionMessageCommand showActionMessageCommand)
        {
            _mOpenFolderInExplorer = openFolderInExplorer ?? throw new ArgumentNullException(nameof(openFolderInExplorer));
            _mConnectedFolderFacade = connectedFolderFacade ?? throw new ArgumentNullException(nameof(connectedFolderFacade));
            _mConnectedFoldersEventLogger = connectedFoldersEventLogger ?? throw new ArgumentNullException(nameof(connectedFoldersEventLogger));
            _mViewInCloudCommand = viewInCloudCommand ?? throw new ArgumentNullException(nameof(viewInCloudCommand));
            _mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException(nameof(showActionMessageCommand));
        }

        /// <summary>
        /// The parameters object itself is not checked. A null argument fails with a
        /// NullReferenceException when its first property is read.
        /// </summary>
        public ConnectedFolderViewModel Create(ConnectedFolderViewModelCreationParameters parameters)
        {
            return new ConnectedFolderViewModel(
                _mOpenFolderInExplorer,
                _mConnectedFolderFacade,
                _mConnectedFoldersEventLogger,
                _mViewInCloudCommand,
                _mShowActionMessageCommand,
                new ConnectedFolderToolTipViewModel(parameters.RemotePath, parameters.DriveName, parameters.LocalPath),
                parameters.DriveId,
                parameters.LocalPath,
                parameters.RemotePath,
                parameters.SyncStatus,
                parameters.FolderSize,
                parameters.IsManagedByOrganisation);
        }
    }
}
