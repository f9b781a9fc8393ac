/*
 * Onboarding popup on the home widget. When the user presses next, it switches the widget to its
 * Settings tab and the settings view to its Manage Drives tab, then raises a close request with a
 * true result. Closing it any other way reports false. Whether it can show comes from a stored
 * setting that defaults to true, and MarkAsSeen leaves recording that to the base class.
 */
using System;
using Common;
using Common.Dialog;
using WelraVik.application.Settings;
using WelraVik.application.Settings.Model;
using WelraVik.Onboarding.ViewModels;
using WelraVik.Utils;
using WelraVik.ViewModel;

namespace WelraVik.Onboarding.CollaborationSettingsOnboarding.ViewModels
{
    internal class CollaborationSettingsHomeViewModel : OnboardingPopupVM<UCWidgetVM>
    {
        /// <summary>
        /// Settings key read by SettingValue and also passed to the base constructor, so both use
        /// the same stored flag.
        /// </summary>
        public const string SettingName = "HomeView.ShowCollaborationSettingHomeTip";
        
        private readonly IWidgetTabRequest _mWidgetTabRequest;
        private readonly ISettingsTabRequest _mSettingsTabRequest;
        
        public CollaborationSettingsHomeViewModel(IWidgetTabRequest widgetTabRequest, ISettingsTabRequest settingsTabRequest) : base(SettingName)
        {
            _mWidgetTabRequest = widgetTabRequest ?? throw new ArgumentNullException(nameof(widgetTabRequest));
            _mSettingsTabRequest = settingsTabRequest ?? throw new ArgumentNullException(nameof(settingsTabRequest));
            // Can-execute always returns true, so the next button is never disabled.
            NextCommand = new RelayCommand((_) => true, (_) => ExecuteNextCommand());
        }
        
        private void ExecuteNextCommand()
        {
            _mWidgetTabRequest.RequestTab(WelraVik.ViewModel.Tabs.Settings);
            _mSettingsTabRequest.RequestTab(WelraVik.application.Settings.Model.Tabs.ManageDrives);
            
            // True marks this close as the accept path, unlike ExecuteCloseCommand, which passes
            // false.
            OnCloseRequested(this, new DialogCloseRequestedEventArgs(true));
        }

        public override bool CanShow => SettingValue;
        /// <summary>
        /// The cast assumes a bool is stored under this key; a missing key gives the default true,
        /// so the popup shows until the flag is cleared.
        /// </summary>
        public override bool SettingValue => (bool)SettingsHelper.GetValue(SettingName, true);

        protected override void ExecuteCloseCommand(object obj)
        {
            OnCloseRequested(this, new DialogCloseRequestedEventArgs(false));
        }

        public System.Windows.Input.ICommand NextCommand { get; set; }

        public void MarkAsSeen()
        {
            SetPopupSeen();
        }
    }
}
