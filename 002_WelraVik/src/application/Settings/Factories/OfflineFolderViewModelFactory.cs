/*
 * Builds OfflineFolderViewModel instances for the offline folders query. The explorer opener,
 * offline folder facade and action-message command are received once and shared by every view
 * model. Each view model also gets a new event logger and a tooltip made from the parameters'
 * Path.
 */
using Common;
using WelraVik.application.OfflineFolders;
using WelraVik.application.OfflineFolders.EventLogger;
using WelraVik.application.Settings.ViewModels.Tabs.OfflineFolders;
using WelraVik.application.Utils;
using WelraVik.application.ActionMessages.Commands;
using System;

namespace WelraVik.application.Settings.Factories
{
    public class OfflineFolderViewModelFactory : IFactory<OfflineFolderViewModel, OfflineFolderViewModelCreationParameters>
    {
        private readonly IOpenFolderInExplorer _mOpenFolderInExplorer;
        private readonly IOfflineFolderFacade _mOfflineFolderFacade;
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;

        /// <summary>
        /// All three dependencies are checked for null, so Create never hands a null service to a
        /// view model.
        /// </summary>
        public OfflineFolderViewModelFactory(IOpenFolderInExplorer openFolderInExplorer, IOfflineFolderFacade connectedFolderFacade, IShowActionMessageCommand showActionMessageCommand)
        {
            _mOpenFolderInExplorer = openFolderInExplorer ?? throw new ArgumentNullException(nameof(openFolderInExplorer));
            _mOfflineFolderFacade = connectedFolderFacade ?? throw new ArgumentNullException(nameof(connectedFolderFacade));
            _mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException(nameof(showActionMessageCommand));
        }

        public OfflineFolderViewModel Create(OfflineFolderViewModelCreationParameters parameters)
        {
            return new OfflineFolderViewModel(
                _mOpenFolderInExplorer,
                _mOfflineFolderFacade,
                new OfflineFoldersEventLogger(),
                _mShowActionMessageCommand,
                new OfflineFolderToolTipViewModel(parameters.Path),
                parameters.DriveId,
                parameters.FolderName,
                parameters.Path,
                parameters.SyncStatus,
                parameters.FolderSize,
                parameters.IsManagedByOrganisation);
        }
    }
}
