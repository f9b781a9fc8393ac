/*
 * Onboarding popup on the home widget that offers to configure a drive. Pressing next first raises
 * a close request with a true result, then queries the connected drives and, if there is at least
 * one, asks the drive facade to configure the first. Visibility follows a stored setting that
 * defaults to true, and closing the popup any other way reports false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Common.Dialog;
using WelraVik.application.Drives;
using WelraVik.application.Drives.DTOs;
using WelraVik.IPC.Queries;
using WelraVik.Onboarding.ViewModels;
using WelraVik.Utils;
using WelraVik.ViewModel;


namespace WelraVik.Onboarding.CollaborationSettingsOnboarding.ViewModels
{
    internal class CollaborationSettingsManageDrivesViewModel : OnboardingPopupVM<UCWidgetVM>
    {
        public const string SettingName = "HomeView.ShowCollaborationSettingManageDrivesTip";
        
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly IDriveFacade _mDriveFacade;
        
        public CollaborationSettingsManageDrivesViewModel(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery, IDriveFacade driveFacade ) : base(SettingName)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery ?? throw new ArgumentNullException(nameof(getConnectedDrivesWELNOVELQuery));
            _mDriveFacade = driveFacade ?? throw new ArgumentNullException(nameof(driveFacade));
            // The lambda awaits ExecuteNextCommand, so the close, the query and the configure call
            // run in that order; can-execute is always true.
            NextCommand = new RelayCommand((_) => true, async (_) => await ExecuteNextCommand());
        }

        private async Task ExecuteNextCommand()
        {
            // Close is requested before the drive query, so the popup is dismissed even when no
            // drive is found or configuration takes a while.
            OnCloseRequested(this, new DialogCloseRequestedEventArgs(true));

            // Only the first connected drive is configured; an empty result gives null and the
            // method ends without configuring anything.
            var drive = (await _mGetConnectedDrivesWELNOVELQuery.Get()).FirstOrDefault();
            if (drive == null)
                return;

            await _mDriveFacade.Configure(new ConfigureParametersDTO(drive));
        }

        public override bool CanShow => SettingValue;
        /// <summary>
        /// The cast assumes a bool is stored; a missing key yields true, so the tip shows until the
        /// flag is cleared.
        /// </summary>
        public override bool SettingValue => (bool)SettingsHelper.GetValue(SettingName, true);

        protected override void ExecuteCloseCommand(object obj)
        {
            OnCloseRequested(this, new DialogCloseRequestedEventArgs(false));
        }

        public ICommand NextCommand { get; set; }

        public void MarkAsSeen()
        {
            SetPopupSeen();
        }
    }
}
