using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using WelraVik.application.Home.ViewModels;
using WelraVik.Registry.Queries;
using WelraVik.Registry;
using WelraVik.Onboarding.ViewModels;
using NLog;
using WelraVik.Utils;

namespace WelraVik.Onboarding.OnboardingManagers
{
    /// <summary>
    /// This class is used for Home view Onboarding popups and an unique place for it's behavior configuration
    /// </summary>
    internal class UCHomeOnboardingManager : ObservableObject, IOnboardingPopupManager<UCHomeVM>
    {
        /// <summary>
        /// Used to store all onboarding popups, note that they all gets evaluated when the state changes which is expensive
        /// </summary>
        private readonly List<IOnboardingPopupVM<UCHomeVM>> OnboardingViewModels = new List<IOnboardingPopupVM<UCHomeVM>>();

        /// <summary>
        /// To make sure we don't initialized twice
        /// </summary>
        private readonly AtomicBoolean _mAlreadyInitialized = new AtomicBoolean(false);

        /// <summary>
        /// Store the app mode, so we know if we are in offline mode
        /// </summary>
        private AppModeEnum _mAppMode;

        /// <summary>
        /// To store is internet is available
        /// </summary>
        private bool _mIsNetworkAvailable;

        /// <summary>
        /// Null when no popup is shown; set only through OnboardingViewModel so bindings get
        /// notified.
        /// </summary>
        private IOnboardingPopupVM<UCHomeVM> _mOnboardingViewModel;

        /// <summary>
        /// Passed to the next popup's OnBeforeShow so it can react to the one shown before it;
        /// never cleared back to null, even when offline.
        /// </summary>
        private IOnboardingPopupVM<UCHomeVM> _mLastShownPopup;

        /// <summary>
        /// Only changes to these parent properties trigger a re-evaluation; other property changes
        /// are ignored to avoid running every CanShow check.
        /// </summary>
        private HashSet<string> _mWatchedPropertiesList;

        /// <summary>
        /// The current onboarding popup we show
        /// </summary>
        public IOnboardingPopupVM<UCHomeVM> OnboardingViewModel
        {
            get => _mOnboardingViewModel;
            protected set
            {
                // Skips the notification when the same popup stays current, so re-evaluations that
                // pick the same popup do not re-raise the binding.
                if (_mOnboardingViewModel == value) return;
                _mOnboardingViewModel = value;
                OnPropertyChanged(nameof(OnboardingViewModel));
            }
        }

        /// <summary>
        /// This method need to be 'called' before the rest of the class can work, pass the parent and allow this class to register for it's events
        /// </summary>
        /// <param name="parentViewModel">The view model which has the onboarding popups</param>
        public virtual void InitializeAndRegisterParent(UCHomeVM parentViewModel)
        {
            // The null check runs before the once-only guard, so a null parent throws even on a
            // later call.
            if (parentViewModel == null) throw new ArgumentNullException(nameof(parentViewModel), "Cannot be null");
            // Only the first call registers popups and events; later calls return without
            // rebinding to a different parent.
            if (!_mAlreadyInitialized.FalseToTrue()) return;
            // Registration order is priority order: ShowOnboardingViews shows the first popup
            // whose CanShow is true.
            RegisterPopup(new SearchTipPopupVM(parentViewModel));
            RegisterPopup(new SearchFiltersPopupPartOneVM(parentViewModel));
            RegisterPopup(new SearchFiltersPopupPartTwoVM(parentViewModel));
            SubscribeToEvents(parentViewModel);
        }

        /// <summary>
        /// Stores in memory the popup and also registers to events of it
        /// </summary>
        /// <param name="popup">Popup to store and register</param>
        private void RegisterPopup(IOnboardingPopupVM<UCHomeVM> popup)
        {
            popup.CloseRequested += OnCloseRequested;
            OnboardingViewModels.Add(popup);
        }

        /// <summary>
        /// Subscribe to global events
        /// </summary>
        /// <param name="parentViewModel">Parent which has the onboarding popups</param>
        private void SubscribeToEvents(UCHomeVM parentViewModel)
        {
            // These static events hold a reference to this manager for the lifetime of the app;
            // nothing here unsubscribes.
            WELNOVELNetworkStatus.AvailabilityChanged += OnAvailabilityChanged;
            WelraVik.App.AppModeChangedEvent += OnAppModeChangedEvent;
            _mWatchedPropertiesList = new HashSet<string>
                {
                    nameof(parentViewModel.ShowOnboardingPopups),
                    nameof(parentViewModel.SkippedFilesWindowOpen),
                    nameof(parentViewModel.QueryText),
                    nameof(parentViewModel.ShowQueryResultPanel),
                    nameof(parentViewModel.IsAnyDropDownOpen),
                    nameof(parentViewModel.ShowSearchTextBox)
                };
            parentViewModel.PropertyChanged += OnParentPropertyChanged;
            // Read after subscribing, so an availability change raised in between is not missed,
            // only possibly reapplied.
            _mIsNetworkAvailable = WELNOVELNetworkStatus.IsAvailable;
        }

        /// <summary>
        /// Start the flow where we go over the onboarding popups and when we found one we can show we show it
        /// </summary>
        private void ShowOnboardingViews()
        {
            // No popup while offline, either because the network is down or because the app mode
            // is offline; the current popup is hidden rather than kept.
            if (!_mIsNetworkAvailable || AppModeEnumMethods.isOffline(_mAppMode))
            {
                OnboardingViewModel = null;
                return;
            }
            // Every CanShow is evaluated in order until one is true; when none qualify, the popup
            // is cleared to null below.
            var nextOnboardingViewModel = OnboardingViewModels.FirstOrDefault(o => o.CanShow);
            if (nextOnboardingViewModel != null)
            {
                // OnBeforeShow also runs when the same popup is chosen again, receiving itself as
                // the last shown.
                nextOnboardingViewModel.OnBeforeShow(_mLastShownPopup);
                _mLastShownPopup = nextOnboardingViewModel;
            }
            OnboardingViewModel = nextOnboardingViewModel;
        }

        /// <summary>
        /// Watched properties changed, raise a flow to see if any onboarding popups need to be shown
        /// </summary>
        private void OnParentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Called from the parent's PropertyChanged, so it runs on whatever thread raised that
            // event.
            if (_mWatchedPropertiesList.Contains(e.PropertyName))
                ShowOnboardingViews();
        }

        /// <summary>
        /// App mode changed raise a flow to see if any onboarding popups need to be shown
        /// </summary>
        /// <param name="am"></param>
        private void OnAppModeChangedEvent(AppModeEnum am)
        {
            // Stored before re-evaluating so ShowOnboardingViews sees the new mode.
            _mAppMode = am;
            ShowOnboardingViews();
        }

        /// <summary>
        /// Internet availability changed, raise a flow to see if any onboarding popups need to be shown
        /// </summary>
        private void OnAvailabilityChanged(object sender, NetworkStatusChangedArgs e)
        {
            _mIsNetworkAvailable = e.IsAvailable;
            ShowOnboardingViews();
        }

        /// <summary>
        /// Close requested on one of onboarding popup, raise a flow to see if any onboarding popups need to be shown
        /// </summary>
        private void OnCloseRequested(object sender, global::Common.Dialog.DialogCloseRequestedEventArgs e)
        {
            // Closing does not clear the popup directly; the next popup with CanShow true replaces
            // it, or null if none.
            ShowOnboardingViews();
        }
    }
}
