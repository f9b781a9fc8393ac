/*
 * Drives the home search page: it keeps SearchDrives in step with the connected-drives query, runs
 * paged searches with type, author and date filters on the selected drive, and exposes the flags
 * the view binds to. The connected-drives query feeds InitData, which retries InitAllTabData on
 * the widget dispatcher. InitDataLocal then removes vanished drives, adds or updates the rest, and
 * re-appends a single pick-another-location entry at the end. Entering and leaving the page
 * subscribe and unsubscribe DataChanged. A return of true from CheckSearchPreconditions blocks
 * every search entry point. Per-drive Searching flags keep searches on one drive from overlapping.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using WelraVik.application;
using WelraVik.application.Home.Enums;
using WelraVik.application.Settings.Model;
using WelraVik.IPC.Models;
using WelraVik.Onboarding.OnboardingManagers;
using WelraVik.Utils;
using WelraVik.ViewModel;
using Common;
using WelraVik.application.Settings;
using WelraVik.IPC;
using WelraVik.IPC.Queries;
using WelraVik.Properties;
using NLog;
using ICommand = System.Windows.Input.ICommand;
using RecentlyUploadedVM = WelraVik.application.Home.ViewModels.RecentlyUploadedVM;
using Timer = System.Timers.Timer;

namespace WelraVik.application.Home.ViewModels {
    public class UCHomeVM : PageObservableObject {
        private string _mQueryText = string.Empty;
        /// <summary>
        /// Static hook, assigned elsewhere, for putting keyboard focus in the query box; it is null
        /// until something assigns it.
        /// </summary>
        public static Action SetQueryTextFocus { get; set; }
        public IOnboardingPopupManager<UCHomeVM> OnboardingManager { get; private set; }

        private bool _mShowOnboardingPopups = false;
        private bool _mOnSkippedFilesWindow = false;
        private bool _mShowQueryResultPanel = false;
        private bool _mCloseQueryButtonEnabled = false;
        private bool _mIsAnyDropDownOpen = false;
        private bool _mShowNoConnectedDrives = false;
        private bool _mShowNoDrives = false;
        private bool _mHasMultipleDrives = false;
        private bool _mDisableSearch = false;
        private bool _mIsWidgetVisible = false;
        private bool _mOnPickAnotherLocation = false;
        private string _mQueryHotkeyText = string.Empty;
        protected bool _mIsNetworkAvailable;

        public bool ShowOnboardingPopups
        {
            get => _mShowOnboardingPopups;
            set
            {
                _mShowOnboardingPopups = value;
                OnPropertyChanged(nameof(ShowOnboardingPopups));
            }
        }

        public bool SkippedFilesWindowOpen {
            get => _mOnSkippedFilesWindow;
            set {
                _mOnSkippedFilesWindow = value;
                OnPropertyChanged(nameof(SkippedFilesWindowOpen));
            }
        }

        public string QueryText {
            get => _mQueryText;
            set {
                _mQueryText = value;
                OnPropertyChanged(nameof(QueryText));
            }
        }
        /// <summary>
        /// Appends the hotkey text after a dash only when one is known; otherwise it shows the
        /// plain watermark resource.
        /// </summary>
        public string QueryWatermarkText => !string.IsNullOrEmpty(_mQueryHotkeyText) ? Resources.HomeSearchWatermarkText_Text + " — " + QueryHotkeyText : Resources.HomeSearchWatermarkText_Text;
        public string QueryHotkeyText {
            get => _mQueryHotkeyText;
            set {
                _mQueryHotkeyText = value;
                OnPropertyChanged(nameof(QueryHotkeyText));
                // The watermark is derived from the hotkey text, so it must be re-announced
                // whenever this setter runs.
                OnPropertiesChanged(nameof(QueryWatermarkText));
            }
        }

        public bool IsWidgetVisible {
            get => _mIsWidgetVisible;
            set {
                _mIsWidgetVisible = value;
                OnPropertyChanged(nameof(IsWidgetVisible));
            }
        }

        /// <summary>
        /// Holds one entry per drive returned by the connected-drives query, plus at most one
        /// IsPickAnotherLocation entry, which UpdatePickAnotherLocationDrive keeps as the last
        /// item.
        /// </summary>
        public ObservableCollection<SearchDriveItemVm> SearchDrives { get; } = new ObservableCollection<SearchDriveItemVm>();

        public bool CloseQueryButtonEnabled 
        {
            get => _mCloseQueryButtonEnabled;
            set 
            {
                _mCloseQueryButtonEnabled = value;
                OnPropertyChanged(nameof(CloseQueryButtonEnabled));
            }
        }

        public bool ShowQueryResultPanel
        {
            get => _mShowQueryResultPanel;
            set 
            {
                _mShowQueryResultPanel = value;
                OnPropertyChanged(nameof(ShowQueryResultPanel));
            }
        }

        public bool IsAnyDropDownOpen
        {
            get => _mIsAnyDropDownOpen;
            set
            {
                _mIsAnyDropDownOpen = value;
                OnPropertyChanged(nameof(IsAnyDropDownOpen));
            }
        }

        private static NLog.Logger _mLogger;

        /// <summary>
        /// Created lazily on first use and cached in the static field, so all instances share one
        /// logger.
        /// </summary>
        public static Logger Logger => _mLogger ?? (_mLogger = LogHelper.GetLogger("UCHomeVM"));

        private SearchDriveItemVm _mSelectedDriveItem;
        /// <summary>
        /// The setter re-raises every flag that proxies the selected item (waiting, failures,
        /// no-results text), because those getters read through SelectedDriveItem.
        /// </summary>
        public SearchDriveItemVm SelectedDriveItem {
            get => _mSelectedDriveItem;
            set {
                _mSelectedDriveItem = value;
                OnPropertyChanged(nameof(SelectedDriveItem));
                OnSearchDriveItemPropertyChanged();
            }
        }

        public RecentlyUploadedVM RecentlyUploadedViewModel { get; protected set; }
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly IWidgetTabRequest _mWidgetTabRequest;
        private readonly ISettingsTabRequest _mSettingsTabRequest;

        public bool ShowNoConnectedDrives {
            get => _mShowNoConnectedDrives;
            set {
                // Equal values return early, so ShowSearchTextBox is only re-announced when the
                // visibility actually flips.
                if (_mShowNoConnectedDrives == value) {
                    return;
                }
                _mShowNoConnectedDrives = value;
                OnPropertyChanged(nameof(ShowNoConnectedDrives));
                OnPropertiesChanged(nameof(ShowSearchTextBox));
            }
        }

        public bool ShowNoDrives {
            get => _mShowNoDrives;
            set {
                if (_mShowNoDrives == value) {
                    return;
                }
                _mShowNoDrives = value;
                OnPropertyChanged(nameof(ShowNoDrives));
                OnPropertiesChanged(nameof(ShowSearchTextBox));
            }
        }

        /// <summary>
        /// The search box is hidden when either no drives exist or none is connected.
        /// </summary>
        public bool ShowSearchTextBox => !ShowNoConnectedDrives && !ShowNoDrives;

        public bool HasMultipleDrives {
            get => _mHasMultipleDrives;
            set {
                _mHasMultipleDrives = value;
                OnPropertyChanged(nameof(HasMultipleDrives));
            }
        }

        /// <summary>
        /// These proxies read the selected drive item and fall back to false when nothing is
        /// selected.
        /// </summary>
        public bool ShowNoResultsFound => SelectedDriveItem?.ShowNoResultsFound ?? false;
        public bool ShowWaiting => SelectedDriveItem?.ShowWaiting ?? false;
        public bool ShowContinueWaiting => SelectedDriveItem?.ShowContinueWaiting ?? false;

        public string NoResultsFoundText { 
            get {
                // With several drives the message says nothing was found on this drive, since
                // other drives may still have results.
                if (!HasMultipleDrives) {
                    return Resources.HomeQueryNoResults_Text;
                }
                else {
                    return Resources.HomeQueryNoResultsThisdrive_Text;
                }
            }
        }

        /// <summary>
        /// Unlike its neighbours this compares a state rather than reading a flag, so a null
        /// selection yields false through the null-conditional comparison.
        /// </summary>
        public bool ShowDriveDisconnected => SelectedDriveItem?.ConnectionState == DriveConnectionState.NotConnected;
        public bool ShowSearchFailed => SelectedDriveItem?.ShowSearchFailed ?? false;
        public bool ShowNextPageFailed => SelectedDriveItem?.ShowNextPageFailed ?? false;

        /// <summary>
        /// Typing is blocked while a first search or a next-page load is pending on the selected
        /// drive.
        /// </summary>
        public bool SearchTextBoxEnabled => !ShowWaiting && !ShowContinueWaiting;

        // Input data commands
        private ICommand _mSearchCommand;
        private ICommand _mNextPageCommand;
        private ICommand _mCloseQueryCommand;
        private ICommand _mConnectDriveCommand;
        private ICommand _mAddADriveCommand;
        private ICommand _mClearFiltersCommand;
        private ICommand _mPickAnotherLocationCommand;

        /// <summary>
        /// Each command is created once on first access and cached; all of them can always execute.
        /// A null parameter counts as a manual search, and true marks an automatic one (after a
        /// drive change, a connect or a configuration change).
        /// </summary>
        public ICommand SearchCommand {
            get {
                return _mSearchCommand ?? (_mSearchCommand = new RelayCommand(
                    o => true,
                    (o) => {
                        ExecuteSearchCommand((bool?)o ?? false);
                    }
                ));
            }
        }

        public ICommand NextPageCommand {
            get {
                return _mNextPageCommand ?? (_mNextPageCommand = new RelayCommand(
                    o => true,
                    ExecuteNextPageCommand
                ));
            }
        }

        public ICommand CloseQueryCommand {
            get {
                return _mCloseQueryCommand ?? (_mCloseQueryCommand = new RelayCommand(
                    o => true,
                    ExecuteCloseQueryCommand
                ));
            }
        }

        public ICommand ConnectDriveCommand {
            get {
                return _mConnectDriveCommand ?? (_mConnectDriveCommand = new RelayCommand(
                    o => true,
                    ExecuteConnectDriveCommand
                ));
            }
        }

        public ICommand AddADriveCommand {
            get {
                return _mAddADriveCommand ?? (_mAddADriveCommand = new RelayCommand(
                    o => true,
                    ExecuteAddADriveCommand
                ));
            }
        }

        public ICommand ClearFiltersCommand {
            get {
                return _mClearFiltersCommand ?? (_mClearFiltersCommand = new RelayCommand(
                    o => true,
                    ExecuteClearFiltersCommand
                ));
            }
        }

        /// <summary>
        /// The parameter is a folder path; null makes the handler open a folder dialog and search
        /// automatically after the choice.
        /// </summary>
        public ICommand PickAnotherLocationCommand {
            get {
                return _mPickAnotherLocationCommand ?? (_mPickAnotherLocationCommand = new RelayCommand(
                    o => true,
                    ((o) => {
                        ExecutePickAnotherLocationCommand((string) o);
                    })));
            }
        }

        /// <summary>
        /// Page enter and exit use _mInPage so that the DataChanged subscription is added and
        /// removed in pairs; _mInConnectingDrive keeps connect requests from overlapping.
        /// </summary>
        private readonly AtomicBoolean _mInPage = new AtomicBoolean(false);
        private readonly AtomicBoolean _mInConnectingDrive = new AtomicBoolean(false);

        // Filters
        private bool _mNonTypeFiltersEnabled = true;

        /// <summary>
        /// Set by InitDataLocal when any drive reports TurboConnected; CheckSearchPreconditions
        /// uses it to decide whether searching is possible without network.
        /// </summary>
        private bool AtLeastOneDriveConnectedToTurboOnline { get; set; }

        /// <summary>
        /// Creates an instance without dependencies, subscriptions or a RecentlyUploadedVM.
        /// </summary>
        protected UCHomeVM()
        {
        }

        public UCHomeVM(IOnboardingPopupManager<UCHomeVM> onboardingManager, IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery, IWidgetTabRequest widgetTabRequest, ISettingsTabRequest settingsTabRequest)
        {
            // The recently-uploaded panel shares the same connected-drives query instance as this
            // view model.
            RecentlyUploadedViewModel = new RecentlyUploadedVM(getConnectedDrivesWELNOVELQuery);

            EnterPageEvent += OnEnterPageEvent;
            ExitPageEvent += OnExitPageEvent;

            QueryHotkeyText = App.QueryHotkeyText;
            App.MessageMediator.MessageReceived += OnAppMessageReceived;

            OnboardingManager = onboardingManager;

            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
            _mWidgetTabRequest = widgetTabRequest;
            _mSettingsTabRequest = settingsTabRequest;

            // Registration runs last, after all dependencies and subscriptions are in place, so
            // the manager sees a fully initialised parent.
            OnboardingManager.InitializeAndRegisterParent(this);
        }

        private void OnAppMessageReceived(string jsonMessage)
        {
            // Only the message type name is used; the payload output is discarded.
            var messageTypeName = App.CrackAppMessage(jsonMessage, out _);

            switch (messageTypeName) {
                // When the hotkey changes elsewhere, the new text is re-read from App, and the
                // watermark updates through the QueryHotkeyText setter.
                case "QueryHotkeyTextChanged":
                    QueryHotkeyText = App.QueryHotkeyText;
                    break;
            }
        }

        /// <summary>
        /// Any change in connected drives triggers a full rebuild of the drive list through
        /// InitData.
        /// </summary>
        private void OnConnectedDrivesChangedEvent(object sender, EventArgs e) {
            InitData();
        }

        private void OnEnterPageEvent() {
            // Proceeds only when FalseToTrue reports success; this pairs with the TrueToFalse
            // check on exit so DataChanged is subscribed at most once per visit.
            if (!_mInPage.FalseToTrue()) {
                return;
            }
            // The timestamp starts at DateTime.MinValue, so on the first entry the elapsed time is
            // huge and the query is always closed. Later, for example after leaving for 11
            // minutes, the network flag is refreshed and the query and filters are cleared on the
            // widget dispatcher; a 5-minute absence keeps them.
            if (DateTime.Now - _mLastPageExitTimeStamp > TimeSpan.FromMinutes(PAGE_EXIT_RESET_TIME_MINUTES)) {
                _mIsNetworkAvailable = WELNOVELNetworkStatus.IsAvailable;
                UCWidgetVM.ViewDispatcher?.Invoke(() => {
                    CloseQueryCommand.Execute(null);
                });
            }
            _mGetConnectedDrivesWELNOVELQuery.DataChanged += OnConnectedDrivesChangedEvent;
        }

        private void OnExitPageEvent() {
            if (!_mInPage.TrueToFalse()) {
                return;
            }
            // Recorded here so the next OnEnterPageEvent can measure how long the page was away.
            _mLastPageExitTimeStamp = DateTime.Now;
            _mGetConnectedDrivesWELNOVELQuery.DataChanged -= OnConnectedDrivesChangedEvent;
        }

        private DateTime _mLastPageExitTimeStamp;

        protected AppModeEnum _mAppMode;

        /// <summary>
        /// Minutes of absence after which entering the page resets the query state.
        /// </summary>
        const int PAGE_EXIT_RESET_TIME_MINUTES = 10;

        private async void ExecuteNextPageCommand(object obj)
        {
            // The selected item is copied to a local so that the whole page load, including the
            // finally block, works on the same item even if the selection changes meanwhile.
            var selectedDriveItem = SelectedDriveItem;
            if (selectedDriveItem == null)
            {
                return;
            }
            // Waits on a pool thread for up to 1000 ms for the item's status handle so the UI
            // thread stays free. The result is ignored, so the load proceeds even on timeout.
            await Task.Run(() => selectedDriveItem.UpdatingStatusWaitHandle.WaitOne(1000));
            // A failed FalseToTrue means a search or page load is already running on this drive,
            // so nothing is started.
            if (!selectedDriveItem.Searching.FalseToTrue())
            {
                // Don't launch another search
                return;
            }
            // The Searching flag was already claimed above, so a blocked load must mark the next
            // page as failed and release the flag itself.
            if (CheckSearchPreconditions())
            {
                selectedDriveItem.ShowNextPageFailed = true;
                selectedDriveItem.ShowSearchFailed = false;
                selectedDriveItem.Searching.Value = false;
            }
            else
            {
                try
                {
                    // SearchFinished is reset before the load and set in finally, so anyone
                    // waiting on it is released whether ContinueSearch succeeds or throws.
                    selectedDriveItem.SearchFinished.Reset();
                    selectedDriveItem.ShowContinueWaiting = true;
                    await selectedDriveItem.ContinueSearch();

                }
                finally 
                {
                    selectedDriveItem.ShowContinueWaiting = false;
                    selectedDriveItem.Searching.Value = false;
                    // The status handle is set again here, allowing the next page load's
                    // one-second wait to pass at once.
                    selectedDriveItem.UpdatingStatusWaitHandle.Set();
                    selectedDriveItem.SearchFinished.Set();
                }
            }
        }

        private async void ExecuteSearchCommand(bool isAutomaticallyStarted)
        {
            if (CheckSearchPreconditions()) {
                return;
            }
            // Length checks use the trimmed text: "  ab " trims to "ab" (2 characters) and is
            // rejected as too short. Anything over 100 trimmed characters is rejected as too long.
            if (QueryText.Trim().Length < 3) {
                WidgetMessages.ShowWidgetWarningMessage(Resources.HomeQueryTooShort_Text);
                return;
            }
            if (QueryText.Trim().Length > 100) {
                WidgetMessages.ShowWidgetWarningMessage(Resources.HomeQueryTooLong_Text);
                return;
            }

            // Closes the filter panel so the results area is enabled.
            FilterButtonState = false;
            // A manual search marks every drive as not searched, so switching drives afterwards
            // runs the same query again on each drive. Automatic searches leave those marks alone.
            if (!isAutomaticallyStarted) {
                foreach (var drive in SearchDrives) {
                    drive.IsSearched = false;
                }
            }
            await DoExecuteSearch(SelectedDriveItem);
        }

        private async Task DoExecuteSearch(SearchDriveItemVm selectedDriveItem)
        {
            // Disconnected or offline hybrid drives are not queried; the no-results state is shown
            // instead.
            if (selectedDriveItem.ConnectionState == DriveConnectionState.TurboConnectedOffline ||
                selectedDriveItem.ConnectionState == DriveConnectionState.NotConnected) {
                selectedDriveItem.ShowNoResultsFound = true;
                return;
            }
            // Searching guards against a second search on the same drive while one is in flight.
            if (!selectedDriveItem.Searching.FalseToTrue()) {
                // Don't launch another search
                return;
            }
            try {
                selectedDriveItem.SearchFinished.Reset();
                selectedDriveItem.ShowWaiting = true;
                ShowQueryResultPanel = true;
                
                // Passes the trimmed query and the three current filters; the drive item performs
                // the search and holds its results.
                await selectedDriveItem.Search(QueryText.Trim(), SearchTypeListItem, SearchUpdatedBy, SearchUpdatedBefore);
            }
            finally {
                // Runs even when Search throws: it clears the waiting state, releases the
                // Searching flag, marks the search as not cleared and wakes any waiter on
                // SearchFinished.
                selectedDriveItem.ShowWaiting = false;
                selectedDriveItem.Searching.Value = false;
                selectedDriveItem.IsSearchCleared = false;
                selectedDriveItem.SearchFinished.Set();
            }
        }

        /// <summary>
        /// Resets the page to its idle state: the query is empty, filters are defaulted and closed,
        /// the results panel is hidden, and every drive's results and waiting flags are cleared.
        /// </summary>
        private void ExecuteCloseQueryCommand(object obj) {
            QueryText = string.Empty;
            CloseQueryButtonEnabled = false;
            ExecuteClearFiltersCommand(null);
            FilterButtonState = false;

            ShowQueryResultPanel = false;
            foreach (var drive in SearchDrives) {
                drive.ClearSearch();
                drive.ShowWaiting = false;
                drive.ShowContinueWaiting = false;
                drive.Searching.Value = false;
            }
        }

        private async void ExecuteConnectDriveCommand(object obj)
        {
            // A second click while a connect is in progress is ignored; the flag is released in
            // finally on every path.
            if (!_mInConnectingDrive.FalseToTrue())
            {
                return;
            }
            try
            {
                // Nothing to do when no drive is in the NotConnected state.
                if (SearchDrives.All(o => o.ConnectionState != DriveConnectionState.NotConnected))
                {
                    return;
                }
                // The selected drive is connected in place when some drive is already connected,
                // or when it is the only drive. Example: one disconnected drive that is selected
                // gets connected and an automatic search follows. Two drives that are both
                // disconnected fall through to the Manage Drives settings tab.
                if ((SearchDrives.Any(o => o.ConnectionState != DriveConnectionState.NotConnected) &&
                     SelectedDriveItem != null) ||
                    (SearchDrives.Count == 1 && SelectedDriveItem != null))
                {
                    // If the selection itself is already connected, the request is dropped rather
                    // than navigating away.
                    if (SelectedDriveItem.ConnectionState != DriveConnectionState.NotConnected)
                    {
                        return;
                    }
                    await SelectedDriveItem.ConnectDrive();
                    // Re-raises the proxy flags before the automatic search so the disconnected
                    // banner disappears.
                    OnSearchDriveItemPropertyChanged();
                    SearchCommand.Execute(true);
                    return;
                }
                // Switches the widget to Settings and then the settings view to Manage Drives.
                _mWidgetTabRequest.RequestTab(WelraVik.ViewModel.Tabs.Settings);
                _mSettingsTabRequest.RequestTab(WelraVik.application.Settings.Model.Tabs.ManageDrives);
            }
            finally
            {
                _mInConnectingDrive.Value = false;
            }
        }

        private void ExecuteAddADriveCommand(object obj)
        {
            App.OpenAddDriveWindow();
        }

        private bool CanExecuteClearFiltersCommand() {
            // FiltersSet counts the filters away from their defaults; clearing is only needed when
            // at least one is set.
            return FiltersSet > 0;
        }

        private void ExecuteClearFiltersCommand(object obj) {
            if (CanExecuteClearFiltersCommand()) {
                // Type is reset first; the order matters little because the Any setter does not
                // touch the other two filters.
                SearchTypeListItem = SearchTypeListEnum.Any;
                SearchUpdatedBefore = SearchUpdated.AnyTime;
                SearchUpdatedBy = SearchUpdatedBy.Anyone;
            }
        }

        private async void ExecutePickAnotherLocationCommand(string path)
        {
            // A null path means the user picks a folder in a dialog, and that choice then starts a
            // search automatically. A supplied path is only selected, with no search.
            var searchAutomatically = (path == null);
            // The pick runs on the widget dispatcher because it may show a modal folder dialog and
            // changes bound collections.
            await UCWidgetVM.ViewDispatcher.Invoke(async () => { await OnPickAnotherLocationInternal(path, searchAutomatically); });
            if (!searchAutomatically) {
                // For a supplied path the preconditions are evaluated only to update
                // ShowNoConnectedDrives and show any warning; the result is not used.
                CheckSearchPreconditions();
            }          
        }

        public virtual async void InitData()
        {
            // Makes up to three attempts. Each failure logs a warning and waits 25 ms, and the
            // pre-decrement stops the loop after the third failed attempt (3→2→1→0).
            var retries = 3;
            var success = false;
            do
            {
                success = await InitAllTabData();
                if (!success)
                {
                    Logger.Warn("Waiting 25ms to retry InitData");
                    await Task.Delay(25);
                }
            } while (!success && --retries > 0);
        }

        /// <summary>
        /// Returns false, which makes InitData retry, when no widget dispatcher exists yet or when
        /// either initialisation throws. The drive list is rebuilt before the recently-uploaded
        /// panel.
        /// </summary>
        private async Task<bool> InitAllTabData()
        {
            try
            {
                // no instance of widget so no need to init data
                if (UCWidgetVM.ViewDispatcher == null)
                {
                    return false;
                }

                await UCWidgetVM.ViewDispatcher.Invoke(async () => { await InitDataLocal(); });
                await UCWidgetVM.ViewDispatcher.Invoke(async () => { await RecentlyUploadedViewModel.InitData(""); });
                return true;
            }
            catch (Exception e)
            {
                Logger.Warn($"InitData threw exception {e}");
            }

            return false;
        }

        /// <summary>
        /// Any regular entry whose DriveId is missing from the new drive list is selected for
        /// removal. The pick-another-location entry is never removed here. resetSelectedDrive is
        /// true when the selected drive is among those removed.
        /// </summary>
        private IReadOnlyCollection<SearchDriveItemVm> GetListOfDrivesToRemove(IReadOnlyCollection<Drive> drives, out bool resetSelectedDrive)
        {
            var drivesToRemove = new List<SearchDriveItemVm>();
            resetSelectedDrive = false;
            foreach (var searchDrive in SearchDrives)
            {
                if (searchDrive.IsPickAnotherLocation) {
                    continue;
                }
                if (!drives.Any(o => o.DriveId == searchDrive.DriveId)) {
                    drivesToRemove.Add(searchDrive);
                    if (searchDrive.DriveId == SelectedDriveItem?.DriveId)
                    {
                        resetSelectedDrive = true;
                    }
                }
            }

            return drivesToRemove;
        }

        private bool RemoveDrivesNoLongerInList(IReadOnlyCollection<Drive> drives)
        {
            // Removal is done from a separate list because SearchDrives cannot be modified while
            // GetListOfDrivesToRemove enumerates it.
            var drivesRemoved = GetListOfDrivesToRemove(drives, out var resetSelectedDrive);
            foreach (var driveItem in drivesRemoved)
            {
                SearchDrives.Remove(driveItem);
            }
            return resetSelectedDrive;
        }

        /// <summary>
        /// Runs when UpdateDriveState reports a change for an existing drive: its results are
        /// cleared, and the current query may be run again.
        /// </summary>
        private void HandleDriveConfigurationChange(SearchDriveItemVm searchDrive, Drive drive) {
            // IsSearched is read before ClearSearch so the decision below uses the state the drive
            // had before clearing.
            var doSearch = searchDrive.IsSearched;
            searchDrive.ClearSearch();

            if (SelectedDriveItem == null)
            {
                return;
            }

            // Re-runs the query automatically only for the selected drive, only when it had been
            // searched, and only when the trimmed query has at least 3 characters.
            if (SelectedDriveItem == searchDrive && QueryText.Trim().Length >= 3 && (doSearch))
            {
                SearchCommand.Execute(true);
            }
            else if (SelectedDriveItem.IsPickAnotherLocation && SelectedDriveItem.DriveId == drive.DriveId)
            {
                SelectedDriveItem = null;
            }
        }

        private void UpdatePickAnotherLocationDrive(IReadOnlyCollection<Drive> drives)
        {
            // The selection is captured and re-assigned at the end, so the removal and re-adding
            // of the pick entry leave the same item selected and re-raise its dependent flags.
            var oldSelectedDriveItem = SelectedDriveItem;
            var pickAnotherDriveItem = SearchDrives.FirstOrDefault(o => o.IsPickAnotherLocation);
            if (pickAnotherDriveItem != null)
            {
                // Removing and re-adding moves the pick entry behind any drives added in this
                // pass, keeping it last in the list.
                SearchDrives.Remove(pickAnotherDriveItem);
            }

            // With no regular drives left, the pick entry is not re-added.
            if (SearchDrives.Count > 0)
            {
                if (pickAnotherDriveItem == null) {
                    // A new pick entry is based on the first drive in the list and has an empty
                    // label until a folder is chosen. It subscribes to property changes but not to
                    // ExecuteConnect.
                    pickAnotherDriveItem = new SearchDriveItemVm(UCUtils.GetDriveFromListById(drives, SearchDrives.First().DriveId), (_mGetConnectedDrivesWELNOVELQuery))
                        {IsPickAnotherLocation = true};
                    pickAnotherDriveItem.DriveLabel = string.Empty;
                    pickAnotherDriveItem.SearchDriveItemPropertyChanged += OnSearchDriveItemPropertyChanged;
                }
                else
                {
                    // An existing pick entry keeps its label and refreshes its state from the
                    // latest data for its drive.
                    var drive = UCUtils.GetDriveFromListById(drives, pickAnotherDriveItem.DriveId);
                    pickAnotherDriveItem.UpdateDriveState(drive, pickAnotherDriveItem.DriveLabel);
                }
                SearchDrives.Add(pickAnotherDriveItem);
            }

            SelectedDriveItem = oldSelectedDriveItem;
        }

        /// <summary>
        /// Updates matching entries and appends new ones in the order the query returns them. It
        /// tracks whether any drive is in a state other than NotConnected, which drives
        /// ShowNoConnectedDrives.
        /// </summary>
        private void AddNewDrivesAndUpdateExisting(IReadOnlyCollection<Drive> drives)
        {
            var hasConnectedDrive = false;
            foreach (var drive in drives)
            {
                if (drive.ConnectionState != DriveConnectionState.NotConnected)
                {
                    hasConnectedDrive = true;
                }
                // Matching by DriveId skips the pick entry, which can share a DriveId with a
                // regular drive.
                var searchDriveItem = SearchDrives.FirstOrDefault(o => o.DriveId == drive.DriveId && !o.IsPickAnotherLocation);
                if (searchDriveItem != null)
                {
                    // UpdateDriveState returning true means the drive's configuration changed,
                    // which may clear or re-run its search.
                    if (searchDriveItem.UpdateDriveState(drive))
                    {
                        HandleDriveConfigurationChange(searchDriveItem, drive);
                    }
                }
                else
                {
                    // New entries forward connect requests and property changes to this view
                    // model.
                    var driveItem = new SearchDriveItemVm(drive, _mGetConnectedDrivesWELNOVELQuery);
                    driveItem.ExecuteConnect += OnExecuteConnect;
                    driveItem.SearchDriveItemPropertyChanged += OnSearchDriveItemPropertyChanged;
                    SearchDrives.Add(driveItem);
                }
            }

            UpdatePickAnotherLocationDrive(drives);

            ShowNoConnectedDrives = !hasConnectedDrive;
        }

        private async Task InitDataLocal()
        {
            try
            {
                // While a location is being picked (possibly with a modal dialog open) the drive
                // list is left untouched, so the pick entry being edited is not replaced.
                if (_mOnPickAnotherLocation)
                {
                    return;
                }
                var connectedDrives = await _mGetConnectedDrivesWELNOVELQuery.Get();

                ShowNoDrives = connectedDrives.Count == 0;

                // True when any drive reports TurboConnected; an empty list gives false.
                AtLeastOneDriveConnectedToTurboOnline = connectedDrives.Aggregate(false, (acc, val) =>
                    acc || val.ConnectionState == DriveConnectionState.TurboConnected);

                // Removal must run before adding so that resetSelectedDrive reflects drives that
                // vanished, and so added drives are not compared against stale entries.
                var resetSelectedDrive = RemoveDrivesNoLongerInList(connectedDrives);
                AddNewDrivesAndUpdateExisting(connectedDrives);

                // The fallback selection is the first connected regular drive, or null when none
                // is connected. It is set through SetSelectedDriveItem so that this change does
                // not start a search.
                if (SelectedDriveItem == null || resetSelectedDrive)
                {
                    Logger.Info("Resetting selected drive");
                    SetSelectedDriveItem(
                        SearchDrives?.FirstOrDefault(o => o.ConnectionState != DriveConnectionState.NotConnected && !o.IsPickAnotherLocation)
                    );
                }

                OnSearchDriveItemPropertyChanged();
                // Counts the pick entry too, so one real drive plus the pick entry already counts
                // as multiple.
                HasMultipleDrives = SearchDrives.Count > 1;

                await WELNOVELNetworkStatus.CheckNetworkAvailabilityAsync();
            }
            catch (Exception e)
            {
                Logger.Warn(e);
            }
        }

        /// <summary>
        /// _mDisableSearch is true only during this assignment; if OnSelectedDriveChanged runs in
        /// that window it returns without searching.
        /// </summary>
        private void SetSelectedDriveItem(SearchDriveItemVm selectedDriveItem)
        {
            _mDisableSearch = true;
            SelectedDriveItem = selectedDriveItem;
            _mDisableSearch = false;
        }

        private string GetPathFromFolderBrowserDialog(IReadOnlyCollection<Drive> drives) {
            using (var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog { ShowNewFolderButton = false, }) {
                // With exactly one drive, the dialog opens at that drive's root (letter plus
                // backslash).
                if (drives.Count == 1) {
                    var drive = drives.First();
                    folderBrowserDialog.SelectedPath = drive.Letter + "\\";
                }
                // Set before the modal dialog opens so the taskbar window is not hidden once when
                // focus moves to the dialog.
                App.TaskbarVM.IgnoreHideWindowOneTime = true;
                // Cancelling or closing the dialog yields null, which callers treat as "no
                // location chosen".
                if (folderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
                    return null;
                };
                return folderBrowserDialog.SelectedPath;
            }
        }

        private async Task OnPickAnotherLocationInternal(string searchInThisFolderPath, bool searchAutomatically) {
            // Blocks InitDataLocal for the duration of the pick; the finally block clears it on
            // every path.
            _mOnPickAnotherLocation = true;
            try {
                var drives = await _mGetConnectedDrivesWELNOVELQuery.Get();
                var driveItem = SearchDrives.FirstOrDefault(o => o.IsPickAnotherLocation);
                if (driveItem == null)
                {
                    return;
                }

                // A path supplied by the caller skips the dialog.
                searchInThisFolderPath = searchInThisFolderPath ?? GetPathFromFolderBrowserDialog(drives);
                if (searchInThisFolderPath == null) {
                    return;
                }

                foreach (var drive in drives) {
                    // The first drive whose letter prefixes the path is used, and the loop returns
                    // after handling it.
                    if (searchInThisFolderPath.StartsWith(drive.Letter)) {
                        var folderPath = PathUtils.NormalizePath((
                                PathUtils.GetPathWithoutDrive(searchInThisFolderPath)),
                            PathUtils.NormalizePathOptions.UnixStyle |
                            PathUtils.NormalizePathOptions.BeginWithSlash);
                        // The last path segment becomes the label, so "D:\Projects\Docs" is
                        // labelled "Docs". For a root such as "D:\" Path.GetFileName returns an
                        // empty string, and the branch below selects the regular drive entry
                        // instead.
                        var driveLabel = Path.GetFileName(searchInThisFolderPath);
                        if (!string.IsNullOrWhiteSpace(driveLabel)) {
                            driveItem.FolderPath = folderPath;
                            driveItem.UpdateDriveState(drive, driveLabel);
                            driveItem.ShowLocationFolderIcon = true;
                            // Marked as not searched so the new folder is queried even if the
                            // query text is unchanged.
                            driveItem.IsSearched = false;
                        }
                        else {
                            var driveItemExisting = SearchDrives.FirstOrDefault(o => o.DriveId == drive.DriveId && !o.IsPickAnotherLocation);
                            // Picking a drive root whose regular entry is absent leaves the
                            // selection unchanged.
                            if (driveItemExisting == null) {
                                return;
                            }

                            driveItem = driveItemExisting;
                        }

                        Logger.Info("PickAnotherDrive folder selected as " + driveItem.DriveLabel);
                        var previousSelectedDriveItem = SelectedDriveItem;
                        // Cleared before the awaits below so drive-list refreshes are allowed
                        // again while the previous search is cancelled.
                        _mOnPickAnotherLocation = false;
                        await driveItem.CancelPreviousSearch();
                        // The selection is set without triggering a search; the automatic case
                        // then calls OnSelectedDriveChanged explicitly with the previous item.
                        SetSelectedDriveItem(driveItem);
                        if (searchAutomatically)
                        {
                            OnSelectedDriveChanged(previousSelectedDriveItem);
                        }

                        return;
                    }
                }

                // Reached only when no connected drive's letter prefixes the chosen path.
                WidgetMessages.ShowWidgetWarningMessage(Resources.HomeSearchPickAnotherLocationWarning_Text);
            }
            finally {
                _mOnPickAnotherLocation = false;
            }
        }

        /// <summary>
        /// Re-announces every property that reads through SelectedDriveItem; drive items raise
        /// SearchDriveItemPropertyChanged to reach this.
        /// </summary>
        protected void OnSearchDriveItemPropertyChanged() {
            OnPropertiesChanged(nameof(ShowDriveDisconnected),
                nameof(ShowNoResultsFound),
                nameof(ShowWaiting),
                nameof(ShowContinueWaiting),
                nameof(ShowSearchFailed),
                nameof(ShowNextPageFailed),
                nameof(SearchTextBoxEnabled),
                nameof(NoResultsFoundText)
            );
        }

        /// <summary>
        /// Handles a connect request raised by a drive item. It connects the first entry whose
        /// DriveId matches on the widget dispatcher, then refreshes the disconnected banner.
        /// </summary>
        private async void OnExecuteConnect(string driveId)
        {
            // Look for localSearchDriveItem with matching driveId
            foreach (var searchDriveItem in SearchDrives)
            {
                if (searchDriveItem.DriveId == driveId)
                {
                    await UCWidgetVM.ViewDispatcher.Invoke(async () =>
                    {
                        await searchDriveItem.ConnectDrive();
                        OnPropertiesChanged( nameof(ShowDriveDisconnected));
                    });
                    break;
                }
            }
        }

        /// <summary>
        /// Starts an automatic search after a selection change, unless any check below says it is
        /// not needed.
        /// </summary>
        public void OnSelectedDriveChanged(SearchDriveItemVm previousSelectedDriveItem)
        {
            // Nothing happens without both a current and a previous item.
            if (SelectedDriveItem == null || previousSelectedDriveItem == null)
            {
                return;
            }

            if (_mDisableSearch || QueryText.Trim().Length < 3) return;
            // Switching back to a drive that already holds results for the same trimmed query does
            // not search again.
            if (SelectedDriveItem.IsSearched && QueryText.Trim() == SelectedDriveItem.SearchText) return;
            // Re-selecting the same regular drive is ignored. The pick entry passes, because a new
            // folder may have been chosen for it.
            if (previousSelectedDriveItem == SelectedDriveItem && !SelectedDriveItem.IsPickAnotherLocation) return;
            UCWidgetVM.ViewDispatcher.Invoke(OnSelectedDriveChangedInternal);
        }

        private void OnSelectedDriveChangedInternal()
        {
            SearchCommand.Execute(true);
        }

        /// <summary>
        /// Returns true when searching must be blocked, after showing the warning for the first
        /// failing check. As a side effect it refreshes ShowNoConnectedDrives from the current
        /// drive states.
        /// </summary>
        public virtual bool CheckSearchPreconditions() {
            if (SelectedDriveItem == null) {
                WidgetMessages.ShowWidgetWarningMessage(Resources.HomeAddDriveToSearch_Text);
                return true;
            }
            ShowNoConnectedDrives = SearchDrives.All(drive => drive.ConnectionState == DriveConnectionState.NotConnected);

            // Without network, searching is blocked when every drive is disconnected or when no
            // drive was TurboConnected at the last drive refresh.
            if (!WELNOVELNetworkStatus.IsAvailable) {
                if (ShowNoConnectedDrives) {
                    WidgetMessages.ShowWidgetWarningMessage(Resources.HomeNeedConnectionToConnectDrive_Text);
                    return true;
                }
                if (!AtLeastOneDriveConnectedToTurboOnline) {
                    WidgetMessages.ShowWidgetWarningMessage(Resources.HomeNeedConnectionToSearch_Text);
                    return true;
                }
            }
            // An offline app mode blocks searching even when the network is up.
            if (AppModeEnumMethods.isOffline(App.TheApp.AppMode)) {
                WidgetMessages.ShowWidgetWarningMessage(Resources.HomeNeedSyncEnabledToSearch_Text);
                return true;
            }
            // The selected hybrid drive in its offline state cannot be searched, whatever the
            // other drives are doing.
            if (SelectedDriveItem.ConnectionState == DriveConnectionState.TurboConnectedOffline) {
                WidgetMessages.ShowWidgetWarningMessage(Resources.HomeCantSearchHybridOfflineDrive_Text);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Re-read from UCUtils on each access; the value is not cached.
        /// </summary>
        public bool AllowUsersToManageDrives => UCUtils.GetAllowUsersToManageDrivesFlag();

        // Filter Section
        #region Filter Section


        private int FiltersSet {
            // Example: type set to Documents and author set away from Anyone gives 2. Choosing
            // Folders resets the other two filters, so the sum is then 1.
            get {
                var sum = 0;
                if (_mSearchTypeListItem != SearchTypeListEnum.Any) {
                    sum++;
                }

                if (_mSearchUpdatedBefore != SearchUpdated.AnyTime) {
                    sum++;
                }

                if (_mSearchUpdatedBy != SearchUpdatedBy.Anyone) {
                    sum++;
                }

                return sum;
            }
        }

        public string FilterButtonText {
            get {
                // An open filter panel shows the hide label. A closed one shows the count of
                // active filters, or the plain filters label when the count is 0.
                if (_mFilterButtonState) {
                    return Resources.SearchFilterHide_Text;
                }

                if (FiltersSet > 0) {
                    return string.Format(Resources.SearchFilterFiltersSet_Text, FiltersSet);
                }

                return Resources.SearchFilterFilters_Text;
            }
        }

        private bool _mFilterButtonState = false;
        public bool FilterButtonState {
            get => _mFilterButtonState;
            set {
                _mFilterButtonState = value;
                OnPropertyChanged(nameof(FilterButtonState));
                // Both the button label and the results-area availability derive from this state.
                OnPropertiesChanged(nameof(FilterButtonText), nameof(SearchResultsEnabled));
            }
        }

        public bool SearchResultsEnabled => !_mFilterButtonState;

        private SearchTypeListEnum _mSearchTypeListItem = SearchTypeListEnum.Any;
        public SearchTypeListEnum SearchTypeListItem {
            get => _mSearchTypeListItem;
            set {
                _mSearchTypeListItem = value;
                OnPropertyChanged(nameof(SearchTypeListItem));
                // Folder searches disable the author and date filters and force them back to their
                // defaults, so those filters are never sent with a folder search.
                NonTypeFiltersEnabled = !(value == SearchTypeListEnum.Folders);
                if (value == SearchTypeListEnum.Folders) {
                    SearchUpdatedBy = SearchUpdatedBy.Anyone;
                    SearchUpdatedBefore = SearchUpdated.AnyTime;
                }
            }
        }

        private SearchUpdatedBy _mSearchUpdatedBy = SearchUpdatedBy.Anyone;
        public SearchUpdatedBy SearchUpdatedBy {
            get => _mSearchUpdatedBy;
            set {
                _mSearchUpdatedBy = value;
                OnPropertyChanged(nameof(SearchUpdatedBy));
            }
        }

        private SearchUpdated _mSearchUpdatedBefore = SearchUpdated.AnyTime;
        public SearchUpdated SearchUpdatedBefore {
            get => _mSearchUpdatedBefore;
            set {
                _mSearchUpdatedBefore = value;
                OnPropertyChanged(nameof(SearchUpdatedBefore));
            }
        }

        public bool NonTypeFiltersEnabled {
            get => _mNonTypeFiltersEnabled;
            set {
                _mNonTypeFiltersEnabled = value;
                OnPropertyChanged(nameof(NonTypeFiltersEnabled));
            }
        }

        #endregion

        /// <summary>
        /// Shows the results panel without starting a search.
        /// </summary>
        public void SetShowQueryResultPanel() {
            ShowQueryResultPanel = true;
        }
    }
}
