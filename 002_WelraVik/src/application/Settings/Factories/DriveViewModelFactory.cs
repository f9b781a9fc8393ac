/*
 * Creates one DriveViewModel per drive, pairing the wrapped Drive with services shared by every
 * view model it makes. The constructor stores its five dependencies without null checks, so a null
 * one is passed on to each view model. A logger is requested on every Create call.
 */
using Common;
using WelraVik.application.Drives;
using WelraVik.application.Settings.ViewModels.Tabs.ManageDrives;
using WelraVik.application.Utils;
using NLog;
using Drive = WelraVik.IPC.Models.Drive;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.AdvancedView;
using WelraVik.Utils;
using WelraVik.IPC.Commands;
using WelraVik.application.ActionMessages;

namespace WelraVik.application.Settings.Factories
{
    public class DriveViewModelFactory : IFactory<DriveViewModel, DriveViewModelCreationParameters>
    {
        private readonly IDriveFacade _mDriveFacade;
        private readonly IOpenFolderInExplorer _mOpenFolderInExplorer;
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;
        private readonly IAdvancedViewFacade _mAdvancedViewFacade;
        private readonly IClearABCCacheWELNOVELCommand _mClearABCCacheCommand;

        /// <summary>
        /// No argument is validated here, in contrast to the other factories that throw
        /// ArgumentNullException.
        /// </summary>
        public DriveViewModelFactory(IDriveFacade driveFacade,
                                    IOpenFolderInExplorer openFolderInExplorer,
                                    IShowActionMessageCommand showActionMessageCommand,
                                    IAdvancedViewFacade advancedViewFacade,
                                    IClearABCCacheWELNOVELCommand clearABCCacheCommand)
        {
            _mDriveFacade = driveFacade;
            _mOpenFolderInExplorer = openFolderInExplorer;
            _mShowActionMessageCommand = showActionMessageCommand;
            _mAdvancedViewFacade = advancedViewFacade;
            _mClearABCCacheCommand = clearABCCacheCommand;
        }

        /// <summary>
        /// Each call builds a new view model, so calling twice for the same drive yields two
        /// independent instances.
        /// </summary>
        public DriveViewModel Create(DriveViewModelCreationParameters parameters)
        {
            return new DriveViewModel(
                    parameters.Drive,
                    _mDriveFacade,
                    _mOpenFolderInExplorer,
                    _mShowActionMessageCommand,
                    _mAdvancedViewFacade,
                    _mClearABCCacheCommand,
                    LogHelper.GetLogger("DriveViewModel")
            );
        }
    }
}
