/*
 * Chooses which collaboration settings onboarding popup the widget shows, either manage-drives or
 * home, and exposes it through OnboardingViewModel. InitializeAndRegisterParent must run first: it
 * stores the widget, subscribes to its visibility and tab events, and creates both popups. After
 * that, every event and RequestOnboarding funnels into ShowOnboardingViews, which recomputes the
 * choice. Nothing is shown until onboarding has been requested. That request is persisted under a
 * settings key, so it survives restarts.
 */
using System;
using System.ComponentModel;
using Common;
using Common.Dialog;
using WelraVik.application.Notifications.Model;
using WelraVik.application.Settings.ViewModels;
using WelraVik.application.Settings.ViewModels.Tabs;
using WelraVik.application.Settings.ViewModels.Tabs.ManageDrives;
using WelraVik.Onboarding.CollaborationSettingsOnboarding.Factories;
using WelraVik.Onboarding.CollaborationSettingsOnboarding.ViewModels;
using WelraVik.Onboarding.OnboardingManagers;
using WelraVik.Onboarding.ViewModels;
using WelraVik.Utils;
using WelraVik.ViewModel;

namespace WelraVik.Onboarding.OnboardingManagers
{
    class WidgetOnboardingManager : ObservableObject, IOnboardingPopupManager<UCWidgetVM>, IRequestCollaborationSettingsOnboarding
    {
        /// <summary>
        /// This key stores the request flag. The constructor reads it with false as the fallback,
        /// and RequestOnboarding writes true.
        /// </summary>
        private const string IsCollaborationOnboardingRequestedSettingName = "WidgetOnboarding.IsCollaborationSettingsRequested";

        private readonly ICollaborationSettingsManageDrivesViewModelFactory _mCollaborationSettingsManageDrivesViewModelFactory;
        private readonly ICollaborationSettingsHomeViewModelFactory _mCollaborationSettingsHomeViewModelFactory;

        private UCWidgetVM _mWidgetViewModel;

        private CollaborationSettingsManageDrivesViewModel _mManageDrivesOnboarding;
        private CollaborationSettingsHomeViewModel _mHomeOnboarding;

        /// <summary>
        /// Only RequestOnboarding sets this, and nothing in this class sets it back to false.
        /// </summary>
        private bool _mIsCollaborationSettingsOnboardingRequested;
        
        private IOnboardingPopupVM<UCWidgetVM> _mOnboardingViewModel;
        public IOnboardingPopupVM<UCWidgetVM> OnboardingViewModel
        {
            get { return _mOnboardingViewModel; }
            protected set
            {
                // This reference check skips a redundant PropertyChanged when the same popup, or
                // null, is assigned again.
                if (_mOnboardingViewModel == value) return;
                _mOnboardingViewModel = value;
                OnPropertyChanged(nameof(OnboardingViewModel));
            }
        }
       
                
        public WidgetOnboardingManager(ICollaborationSettingsManageDrivesViewModelFactory collaborationSettingsManageDrivesViewModelFactory,
            ICollaborationSettingsHomeViewModelFactory collaborationSettingsHomeViewModelFactory)
        {
            _mCollaborationSettingsManageDrivesViewModelFactory = collaborationSettingsManageDrivesViewModelFactory;
            _mCollaborationSettingsHomeViewModelFactory = collaborationSettingsHomeViewModelFactory;
            _mIsCollaborationSettingsOnboardingRequested =
                (bool)SettingsHelper.GetValue(IsCollaborationOnboardingRequestedSettingName, false);
        }

        /// <summary>
        /// Must be called before any event arrives and before RequestOnboarding, because
        /// ShowOnboardingViews dereferences _mWidgetViewModel.
        /// </summary>
        public void InitializeAndRegisterParent(UCWidgetVM parentViewModel)
        {
            _mWidgetViewModel = parentViewModel;
            _mWidgetViewModel.PropertyChanged += WidgetViewModel_PropertyChanged;
            _mWidgetViewModel.TabChangedEvent += WidgetViewModel_TabChangedEvent;
            _mWidgetViewModel.SettingsTabViewModel.TabChangedEvent += SettingsTabViewModel_TabChangedEvent;
            
            _mManageDrivesOnboarding = _mCollaborationSettingsManageDrivesViewModelFactory.Create(
                new CollaborationSettingsManageDrivesViewModelCreationParameters());
            _mManageDrivesOnboarding.CloseRequested += ManageDrivesOnboarding_CloseRequested;

            _mHomeOnboarding = _mCollaborationSettingsHomeViewModelFactory.Create(
                new CollaborationSettingsHomeViewModelCreationParameters(parentViewModel, parentViewModel.SettingsTabViewModel));
            _mHomeOnboarding.CloseRequested += HomeOnboarding_CloseRequested;
        }

        private void SettingsTabViewModel_TabChangedEvent(object sender, NotificationTabs e)
        {
            ShowOnboardingViews();
        }

        /// <summary>
        /// ShowOnboardingViews runs first. Then a move from the Home tab to the Settings tab marks
        /// the home popup seen if onboarding was requested. This check also runs when the widget is
        /// hidden.
        /// </summary>
        private void WidgetViewModel_TabChangedEvent(TabChangedEventData data)
        {
            ShowOnboardingViews();
            if (_mIsCollaborationSettingsOnboardingRequested 
                && data != null 
                && data.PropertiesUnchecked.Contains(nameof(UCWidgetVM.HomeTabChecked)) 
                && data.PropertyChecked == nameof(UCWidgetVM.SettingsTabChecked))
            {
                _mHomeOnboarding.MarkAsSeen();
            }
        }

        private void WidgetViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(UCWidgetVM.IsVisible))
            {
                ShowOnboardingViews();
            }
        }

        /// <summary>
        /// A null result is ignored. A true result marks only the manage-drives popup seen. A false
        /// result marks both popups seen, which ends the whole sequence. Either way,
        /// ShowOnboardingViews then picks the next popup or none.
        /// </summary>
        private void ManageDrivesOnboarding_CloseRequested(object sender, DialogCloseRequestedEventArgs e)
        {
            if (!e.DialogResult.HasValue) return;

            if (e.DialogResult.Value)
            {
                _mManageDrivesOnboarding.MarkAsSeen();
            }
            else
            {
                _mManageDrivesOnboarding.MarkAsSeen();
                _mHomeOnboarding.MarkAsSeen();
            }
            ShowOnboardingViews();
        }

        /// <summary>
        /// This mirrors ManageDrivesOnboarding_CloseRequested: true marks only the home popup seen,
        /// false marks both seen, and the choice is recomputed.
        /// </summary>
        private void HomeOnboarding_CloseRequested(object sender, DialogCloseRequestedEventArgs e)
        {
            if (!e.DialogResult.HasValue) return;

            if (e.DialogResult.Value)
            {
                _mHomeOnboarding.MarkAsSeen();
            }
            else
            {
                _mManageDrivesOnboarding.MarkAsSeen();
                _mHomeOnboarding.MarkAsSeen();
            }
            ShowOnboardingViews();
        }

        public void RequestOnboarding()
        {
            // The flag is persisted before the in-memory copy is set, so later instances also see
            // the request.
            SettingsHelper.SetValue(IsCollaborationOnboardingRequestedSettingName, true);
            _mIsCollaborationSettingsOnboardingRequested = true;
            ShowOnboardingViews();
        }

        /// <summary>
        /// Checks run in order. A hidden widget clears the popup. If onboarding was not requested,
        /// the method returns and leaves the current popup unchanged. With the Settings tab
        /// checked, the home popup is marked seen. Manage-drives is then chosen if that settings
        /// sub-tab is selected and the popup can show, and home is chosen if the Home tab is
        /// checked. For example, Settings checked on another sub-tab marks home seen, and, unless
        /// the Home tab is also checked, sets null.
        /// </summary>
        private void ShowOnboardingViews()
        {
            if (!_mWidgetViewModel.IsVisible)
            {
                OnboardingViewModel = null;
                return;
            }

            // This returns without touching OnboardingViewModel, unlike the hidden-widget case
            // above.
            if (!_mIsCollaborationSettingsOnboardingRequested) return;

            if (_mWidgetViewModel.SettingsTabChecked)
            {
                _mHomeOnboarding.MarkAsSeen();
            }

            if (_mWidgetViewModel.SettingsTabChecked 
                && _mWidgetViewModel.SettingsTabViewModel.SelectedTab is ManageDrivesSettingsTabViewModelBase
                && _mManageDrivesOnboarding.CanShow)
            {
                OnboardingViewModel = _mManageDrivesOnboarding;
            }
            else if (_mWidgetViewModel.HomeTabChecked 
                && _mHomeOnboarding.CanShow)
            {
                OnboardingViewModel = _mHomeOnboarding;
            }
            else
            {
                OnboardingViewModel = null;
            }
        }
    }
}
