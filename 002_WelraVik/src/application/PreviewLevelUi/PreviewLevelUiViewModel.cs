/*
 * Drives a side panel of web pages that follow the file selection: an assistant, recommendations,
 * Quick View, tags, comments and folder insights. UpdateSelectionAsync is the main entry point. It
 * applies the access level, decides whether the panel expands or collapses, and picks a mode
 * through ResolveMode. ShowCurrentModeAsync then reuses or creates a PreviewPageSession for that
 * mode and posts it a selection message built from resolved cloud info. Messages coming back from
 * a page are marshalled onto the dispatcher: previewClosed collapses the panel and openItem opens
 * a selected file. IdleSinceUtc and ReleaseWebViews let the owner free the web views once the
 * panel has been idle.
 */
using Common;
using WelraVik;
using WelraVik.application.WebView.Services;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using FluentResults;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WelraVik.application.PreviewLevelUi
{
    /// <summary>
    /// State is changed both from awaited calls and from dispatcher callbacks, so the fields are
    /// read again after each await rather than trusted from before it.
    /// </summary>
    internal sealed class PreviewLevelUiViewModel : ObservableObject
    {
        private readonly NLog.Logger _mLogger = WelraVik.Utils.LogHelper.GetLogger("PreviewLevelUiViewModel");
        private readonly IGetNavigateServicesUrlWELNOVELQuery _mGetNavigateServicesUrlQuery;
        private readonly ICloudItemInfoResolver _mCloudItemInfoResolver;
        private readonly IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityQuery;
        private readonly IDispatcher _mDispatcher;
        /// <summary>
        /// Injected clock, used for the idle start time and for the failed-resolve retry backoff.
        /// </summary>
        private readonly Func<DateTime> _mUtcNow;
        /// <summary>
        /// Read only when the Quick View launcher is toggled, to flip the mock state instead of
        /// just opening the panel.
        /// </summary>
        private readonly Func<bool> _mIsMockKeyDown;
        /// <summary>
        /// Session factory taking the protocol, a URL provider that resolves lazily, and the drive
        /// id.
        /// </summary>
        private readonly Func<IPreviewPageProtocol, Func<Task<string>>, string, PreviewPageSession> _mCreatePage;
        /// <summary>
        /// Returns false when the file could not be opened; the caller only logs that case.
        /// </summary>
        private readonly Func<Drive, string, bool> _mOpenFile;

        /// <summary>
        /// A shared empty map, used when there are no paths to resolve and when selection pages are
        /// blanked.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, CloudItemInfo> NoCloudInfo = new Dictionary<string, CloudItemInfo>();

        private PreviewLevelUiMode _mMode;
        /// <summary>
        /// The mode the user last picked. It is cleared when the panel closes or when the access
        /// level no longer allows it. ResolveMode prefers it whenever it is offered.
        /// </summary>
        private PreviewLevelUiMode? _mUserChoice;
        private PreviewMockState _mPreviewMockState;
        private PreviewSelection _mSelection;
        private PreviewLevelUiAccess _mAccess;
        private Drive _mDrive;
        private string _mDriveId;
        /// <summary>
        /// Set by ClosePanel so updates for the same selection keep the panel collapsed. It is
        /// reset when the selection changes or when a launcher is toggled.
        /// </summary>
        private bool _mDismissed;
        private bool _mIsShown;
        private ICacheIdentifiable _mCurrentPage;

        /// <summary>
        /// Keyed by mode. SwitchMode removes every entry except the new mode, and ApplyAccess
        /// removes modes the access level forbids.
        /// </summary>
        private readonly Dictionary<PreviewLevelUiMode, PreviewPageSession> _mSessions = new Dictionary<PreviewLevelUiMode, PreviewPageSession>();
        /// <summary>
        /// Local placeholder pages keyed by mock state. They are disposed when leaving Quick View
        /// or when access forbids Quick View.
        /// </summary>
        private readonly Dictionary<PreviewMockState, WelraVik.application.WebView.ViewModels.GenericWebViewViewModel> _mPreviewViewModels = new Dictionary<PreviewMockState, WelraVik.application.WebView.ViewModels.GenericWebViewViewModel>();

        public IReadOnlyList<PreviewPanel> Panels { get; }

        public ICommand ToggleCommand { get; }

        public ICacheIdentifiable CurrentPage
        {
            get { return _mCurrentPage; }
            private set
            {
                // Reference comparison means assigning the same page again raises no change
                // notification.
                if (ReferenceEquals(_mCurrentPage, value))
                {
                    return;
                }

                _mCurrentPage = value;
                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        /// <summary>
        /// Starts expanded. The first update with no selection collapses it and starts the idle
        /// clock.
        /// </summary>
        private bool _mIsExpanded = true;

        public bool IsExpanded => _mIsExpanded;

        /// <summary>
        /// Null while the panel is shown and expanded; otherwise the first moment it was hidden or
        /// collapsed, kept across later refreshes so the idle age keeps growing.
        /// </summary>
        public DateTime? IdleSinceUtc { get; private set; }

        /// <summary>
        /// Tells the owner whether ReleaseWebViews would free anything.
        /// </summary>
        public bool HasWebViews => _mSessions.Count > 0 || _mPreviewViewModels.Count > 0;

        internal PreviewLevelUiMode Mode => _mMode;

        public PreviewLevelUiViewModel(
            IGetNavigateServicesUrlWELNOVELQuery getNavigateServicesUrlQuery,
            ICloudItemInfoResolver cloudItemInfoResolver,
            IGetCauAvailabilityWELNOVELQuery getCauAvailabilityQuery,
            IDispatcher dispatcher,
            Func<DateTime> utcNow,
            Func<bool> isMockKeyDown,
            Func<IPreviewPageProtocol, Func<Task<string>>, string, PreviewPageSession> createPage = null,
            Func<Drive, string, bool> openFile = null)
        {
            _mGetNavigateServicesUrlQuery = getNavigateServicesUrlQuery;
            _mCloudItemInfoResolver = cloudItemInfoResolver;
            _mGetCauAvailabilityQuery = getCauAvailabilityQuery;
            _mDispatcher = dispatcher;
            _mUtcNow = utcNow;
            _mIsMockKeyDown = isMockKeyDown;
            // The default factory captures the constructor's getCauAvailabilityQuery.
            _mCreatePage = createPage ?? ((protocol, urlProvider, driveId) =>
                PreviewPageSession.Create(protocol, urlProvider, driveId, getCauAvailabilityQuery));
            _mOpenFile = openFile ?? PreviewOpenItem.OpenFile;

            // Each mode appears exactly once, which PanelOf relies on. ClosedView is matched
            // against a page's previewClosed view; the assistant panel has none, so no page
            // message closes it.
            Panels = new List<PreviewPanel>
            {
                new PreviewPanel(PreviewLevelUiMode.Ai, "AiPanelIcon", Properties.Resources.PreviewLevelUiAiAssistantTip_Text, new AiAssistantPageProtocol(), followsSelection: false, closedView: null),
                new PreviewPanel(PreviewLevelUiMode.Recommendations, "RecommendationsPanelIcon", Properties.Resources.PreviewLevelUiRecommendationsTip_Text, new RecommendationsPageProtocol(), followsSelection: false, closedView: "recommendations"),
                new PreviewPanel(PreviewLevelUiMode.Preview, "QuickViewPanelIcon", Properties.Resources.PreviewLevelUiQuickViewTip_Text, new QuickViewPageProtocol("openFilePreview", forFolder: false), followsSelection: true, closedView: "preview"),
                new PreviewPanel(PreviewLevelUiMode.Tags, "TagsPanelIcon", Properties.Resources.PreviewLevelUiTagsTip_Text, new QuickViewPageProtocol("openFileTags", forFolder: false), followsSelection: true, closedView: "tags"),
                new PreviewPanel(PreviewLevelUiMode.Comments, "CommentsPanelIcon", Properties.Resources.PreviewLevelUiCommentsTip_Text, new QuickViewPageProtocol("openFileComments", forFolder: false), followsSelection: true, closedView: "comments"),
                new PreviewPanel(PreviewLevelUiMode.FolderInsights, "FolderInsightsPanelIcon", Properties.Resources.PreviewLevelUiFolderInsightsTip_Text, new QuickViewPageProtocol("openFolderInsights", forFolder: true), followsSelection: true, closedView: "folderInsights")
            };

            // CanExecute is always true. Errors are caught and logged here so a failed toggle does
            // not escape the command handler.
            ToggleCommand = new RelayCommand(_ => true, async parameter =>
            {
                try
                {
                    await ToggleAsync((PreviewPanel)parameter);
                }
                catch (Exception ex)
                {
                    _mLogger.Error($"Toggling the {(parameter as PreviewPanel)?.Mode} panel failed: {ex}");
                }
            });

            // No selection is set yet, so Offers is false for every mode and all launchers start
            // hidden.
            UpdatePanels();
        }

        public void SetShown(bool shown)
        {
            _mIsShown = shown;
            // Hiding starts the idle clock; showing again clears it only if the panel is also
            // expanded.
            RefreshIdle();
        }

        /// <summary>
        /// Only sets the idle start when none is set yet, so repeated hide or collapse calls do not
        /// restart the idle clock.
        /// </summary>
        private void RefreshIdle()
        {
            // Example: hidden at 10:00 and collapsed at 10:05 leaves IdleSinceUtc at 10:00. Once
            // shown and expanded again, it becomes null.
            if (_mIsShown && _mIsExpanded)
            {
                IdleSinceUtc = null;
            }
            else if (IdleSinceUtc == null)
            {
                IdleSinceUtc = _mUtcNow();
            }
        }

        public async Task UpdateSelectionAsync(Drive drive, PreviewSelection selection, PreviewLevelUiAccess access)
        {
            _mDrive = drive;
            // drive must not be null, since its id is read directly.
            _mDriveId = drive.DriveId;

            // Access is applied first so that Offers and ResolveMode below see the new level.
            ApplyAccess(access);

            // An empty selection or disabled access collapses the panel but still records the
            // selection, so launcher visibility is computed against it.
            if (selection == null || selection.IsEmpty || access == PreviewLevelUiAccess.Disabled)
            {
                _mSelection = selection;
                SetExpanded(false);
                UpdatePanels();
                return;
            }

            // The comparison runs against the previous selection before it is overwritten; any new
            // selection lifts an earlier dismissal.
            bool selectionChanged = !selection.SameAs(_mSelection);
            _mSelection = selection;
            if (selectionChanged)
            {
                _mDismissed = false;
            }

            // While dismissed, only launcher visibility is refreshed and no page is shown.
            if (_mDismissed)
            {
                UpdatePanels();
                return;
            }

            // A selection Quick View can show expands the panel; otherwise the panel stays open
            // only while its current mode still applies.
            if (selection.AllowsQuickView)
            {
                SwitchMode(ResolveMode());
                SetExpanded(true);
            }
            else if (!_mIsExpanded || !Offers(_mMode))
            {
                SetExpanded(false);
                HideSelectionPages(selection);
                UpdatePanels();
                return;
            }

            UpdatePanels();
            await ShowCurrentModeAsync();
        }

        // Changing the access level releases the pages it no longer allows.
        private void ApplyAccess(PreviewLevelUiAccess access)
        {
            // An unchanged level does nothing, so repeated updates keep their sessions.
            if (_mAccess == access)
            {
                return;
            }

            _mAccess = access;
            if (_mUserChoice != null && !PreviewLevelUiAccessRules.Allows(access, _mUserChoice.Value))
            {
                _mUserChoice = null;
            }

            // ToList copies the keys because ReleaseSession removes entries from the dictionary
            // being enumerated.
            foreach (var mode in _mSessions.Keys.Where(m => !PreviewLevelUiAccessRules.Allows(access, m)).ToList())
            {
                // The shown page is cleared before its session is disposed, so the view never
                // points at a disposed page.
                if (mode == _mMode)
                {
                    CurrentPage = null;
                }
                ReleaseSession(mode);
            }

            // Mock pages belong to Quick View, so they go when Quick View is forbidden.
            if (!PreviewLevelUiAccessRules.Allows(access, PreviewLevelUiMode.Preview))
            {
                ReleasePreviewMocks();
            }
        }

        private void HideSelectionPages(PreviewSelection selection)
        {
            foreach (var kvp in _mSessions)
            {
                var panel = PanelOf(kvp.Key);
                // Pages that do not follow the selection are left untouched.
                if (panel.FollowsSelection)
                {
                    kvp.Value.Channel.Post(panel.Protocol.BuildSelectionMessage(selection, NoCloudInfo));
                }
            }
        }

        private void SetExpanded(bool expanded)
        {
            // The early return keeps the notification and the idle refresh limited to real
            // changes.
            if (_mIsExpanded == expanded)
            {
                return;
            }

            _mIsExpanded = expanded;
            OnPropertyChanged(nameof(IsExpanded));
            RefreshIdle();
        }

        private void UpdatePanels()
        {
            foreach (var panel in Panels)
            {
                // A launcher is visible when its mode is offered, and checked when the panel is
                // expanded on that mode.
                panel.Update(Offers(panel.Mode), _mIsExpanded && _mMode == panel.Mode);
            }
        }

        private PreviewPanel PanelOf(PreviewLevelUiMode mode)
        {
            // First throws if a mode has no panel; every mode used here has one.
            return Panels.First(p => p.Mode == mode);
        }

        private bool Offers(PreviewLevelUiMode mode)
        {
            // A mode is offered only with a selection, an access level that allows it, and a
            // protocol that applies to the selection.
            return _mSelection != null
                && PreviewLevelUiAccessRules.Allows(_mAccess, mode)
                && PanelOf(mode).Protocol.AppliesTo(_mSelection);
        }

        private PreviewLevelUiMode ResolveMode()
        {
            // Order of choice: the user's mode if offered, then Quick View if offered, else the
            // assistant. Example: the user picked Tags but a folder is now selected where Tags
            // does not apply, so Quick View or the assistant is chosen. The assistant is returned
            // even when it is not offered.
            if (_mUserChoice != null && Offers(_mUserChoice.Value))
            {
                return _mUserChoice.Value;
            }

            return Offers(PreviewLevelUiMode.Preview) ? PreviewLevelUiMode.Preview : PreviewLevelUiMode.Ai;
        }

        private void SwitchMode(PreviewLevelUiMode mode)
        {
            // Staying in the same mode keeps its session and page.
            if (_mMode == mode)
            {
                return;
            }

            _mMode = mode;
            // The page is cleared before sessions are released, so no disposed view stays current.
            CurrentPage = null;
            foreach (var other in _mSessions.Keys.Where(m => m != mode).ToList())
            {
                ReleaseSession(other);
            }

            if (mode != PreviewLevelUiMode.Preview)
            {
                ReleasePreviewMocks();
            }
        }

        private async Task ShowCurrentModeAsync()
        {
            // The selection is captured before any await; ShowPageAsync compares against this copy
            // later.
            var selection = _mSelection;
            if (selection == null || selection.IsEmpty)
            {
                return;
            }

            // In the not-synced mock state Quick View shows the local placeholder page
            if (_mMode == PreviewLevelUiMode.Preview && _mPreviewMockState == PreviewMockState.NotSynced)
            {
                ShowPreviewMock();
                return;
            }

            var session = EnsureSession(_mMode);
            await ShowPageAsync(session, PanelOf(_mMode).Protocol, selection);
        }

        private PreviewPageSession EnsureSession(PreviewLevelUiMode mode)
        {
            if (_mSessions.TryGetValue(mode, out var existing))
            {
                // An existing session is reused unless its failed resolve is due for a retry or it
                // belongs to another drive.
                if (!ShouldRetry(existing) && string.Equals(existing.DriveId, _mDriveId, StringComparison.Ordinal))
                {
                    return existing;
                }

                // The page is cleared before release so the view does not keep the disposed
                // session's page.
                CurrentPage = null;
                ReleaseSession(mode);
            }

            var session = CreateSession(mode);
            _mSessions[mode] = session;
            return session;
        }

        private PreviewPageSession CreateSession(PreviewLevelUiMode mode)
        {
            var protocol = PanelOf(mode).Protocol;
            // The drive id is captured now, so the URL resolves for the drive the session was
            // created for even if _mDriveId changes later.
            var driveId = _mDriveId;
            // Declared before the factory call so the URL lambda, which runs later, can record a
            // failure on the session.
            PreviewPageSession session = null;
            session = _mCreatePage(protocol, async () =>
            {
                var url = await ResolveUrlAsync(driveId, protocol.RelativeUrl);
                // A failed resolve is remembered so the next selection retries after a while
                if (url == null)
                {
                    session.FailedUtc = _mUtcNow();
                }
                return url;
            }, driveId);
            // _mDrive is read when a message arrives, not when the session was created.
            session.MessageReceived += (message, fromTrustedOrigin) => OnPageMessage(_mDrive, message, fromTrustedOrigin);
            // Refresh requests are marshalled to the dispatcher and carry the session, so stale
            // requests can be recognised.
            session.RefreshRequested += () => _mDispatcher.BeginInvoke(() => OnRefreshRequested(mode, session));
            return session;
        }

        private bool ShouldRetry(PreviewPageSession session)
        {
            // A session that failed at time T is reused until T plus the retry interval has
            // passed; after that it is replaced.
            return session.FailedUtc != null && _mUtcNow() - session.FailedUtc.Value >= PreviewLevelUiConfig.FailedResolveRetryInterval;
        }

        /// <summary>
        /// Being async void, all failures must be caught here. Requests from a session already
        /// replaced or released are ignored.
        /// </summary>
        private async void OnRefreshRequested(PreviewLevelUiMode mode, PreviewPageSession session)
        {
            if (!_mSessions.TryGetValue(mode, out var current) || !ReferenceEquals(current, session))
            {
                return;
            }

            _mLogger.Info($"Reloading the {mode} page with a new URL");
            try
            {
                CurrentPage = null;
                ReleaseSession(mode);
                // The replacement page is only created if this mode is currently on screen;
                // otherwise it waits for the next show.
                if (_mIsExpanded && _mMode == mode)
                {
                    await ShowCurrentModeAsync();
                }
            }
            catch (Exception ex)
            {
                _mLogger.Error($"Reloading the {mode} page failed: {ex}");
            }
        }

        private void OnPageMessage(Drive drive, object message, bool fromTrustedOrigin)
        {
            // previewClosed is handled whatever its origin, while openItem also requires the
            // page's own origin.
            if (PreviewClosedMessage.TryGetView(message, out var view))
            {
                _mLogger.Debug("Page message received, previewClosed view: " + view);
                _mDispatcher.BeginInvoke(() => OnPageClosed(view));
                return;
            }

            bool isOpenItem = PreviewOpenItem.TryGetFilePath(message, out var cloudPath);
            _mLogger.Debug($"Page message received, valid openItem: {isOpenItem}");
            if (!isOpenItem)
            {
                return;
            }

            if (!fromTrustedOrigin)
            {
                _mLogger.Debug("openItem ignored: the message is not from the page's origin");
                return;
            }

            // The selection check runs on the dispatcher against the selection current at that
            // moment, not when the message arrived.
            _mDispatcher.BeginInvoke(() =>
            {
                try
                {
                    // Only a path that is part of the current selection may be opened from a page.
                    if (!PreviewOpenItem.IsSelected(cloudPath, _mSelection))
                    {
                        _mLogger.Debug("openItem ignored: the item is not selected");
                        return;
                    }

                    if (!_mOpenFile(drive, cloudPath))
                    {
                        _mLogger.Debug("openItem ignored: the file is not available locally");
                    }
                }
                catch (Exception ex)
                {
                    _mLogger.Error($"openItem failed: {ex}");
                }
            });
        }

        private void OnPageClosed(string view)
        {
            var panel = Panels.FirstOrDefault(p => p.ClosedView == view);
            // A close message from a mode that is not currently expanded is ignored.
            if (panel != null && _mIsExpanded && _mMode == panel.Mode)
            {
                ClosePanel();
            }
        }

        private async Task<string> ResolveUrlAsync(string driveId, string relativeUrl)
        {
            // A failed result is logged with its errors and turned into null, which CreateSession
            // records as FailedUtc.
            var result = await _mGetNavigateServicesUrlQuery.Get(driveId, relativeUrl);
            if (result.IsFailed)
            {
                _mLogger.Error("getNavigateServicesUrl failed: " + string.Join(", ", result.Errors));
                return null;
            }
            return result.Value;
        }

        private async Task ShowPageAsync(PreviewPageSession session, IPreviewPageProtocol protocol, PreviewSelection selection)
        {
            // The view is shown before awaiting the cloud info, so the page can load meanwhile.
            CurrentPage = session.View;

            var paths = protocol.GetCloudPathsToResolve(selection);
            // With no paths to resolve, the resolver is not called at all.
            var cloudInfo = paths.Count == 0
                ? NoCloudInfo
                : await _mCloudItemInfoResolver.ResolveAsync(_mDriveId, paths);

            // The user may have moved on, or the panel may have been released, while the
            // cloud state was resolving
            if (session.IsDisposed || !selection.SameAs(_mSelection))
            {
                return;
            }

            session.Channel.Post(protocol.BuildSelectionMessage(selection, cloudInfo));
        }

        private void ShowPreviewMock()
        {
            // One placeholder view model is kept per mock state and reused across shows.
            if (!_mPreviewViewModels.TryGetValue(_mPreviewMockState, out var viewModel))
            {
                var pageFileName = "quick-view-not-synced.html";
                var notSyncedUrl = PreviewLevelUiPages.GetPageUrl(pageFileName);
                // Without the local page, CurrentPage is left unchanged and nothing is shown.
                if (notSyncedUrl == null)
                {
                    _mLogger.Error($"Quick View page {pageFileName} is unavailable; Quick View will stay blank");
                    return;
                }

                viewModel = new WelraVik.application.WebView.ViewModels.GenericWebViewViewModel(notSyncedUrl, _mGetCauAvailabilityQuery);
                _mPreviewViewModels[_mPreviewMockState] = viewModel;
            }

            CurrentPage = viewModel;
        }

        private void ReleasePreviewMocks()
        {
            // Each view model is disposed before the map is cleared, so later shows create new
            // ones.
            foreach (var viewModel in _mPreviewViewModels.Values)
            {
                viewModel.Dispose();
            }
            _mPreviewViewModels.Clear();
        }

        private void ReleaseSession(PreviewLevelUiMode mode)
        {
            if (!_mSessions.TryGetValue(mode, out var session))
            {
                return;
            }

            // The entry is removed before disposal so no lookup returns a disposed session.
            _mSessions.Remove(mode);
            session.Dispose();
        }

        public void ReleaseWebViews()
        {
            // The page is cleared first so the view drops it before the views are disposed.
            CurrentPage = null;
            ReleasePreviewMocks();
            foreach (var mode in _mSessions.Keys.ToList())
            {
                ReleaseSession(mode);
            }
        }

        internal async Task ToggleAsync(PreviewPanel panel)
        {
            // The mock key on the Quick View panel toggles between the not-synced and available mock states
            if (panel.Mode == PreviewLevelUiMode.Preview && _mIsMockKeyDown())
            {
                _mPreviewMockState = _mPreviewMockState == PreviewMockState.NotSynced
                    ? PreviewMockState.Loaded
                    : PreviewMockState.NotSynced;
            }
            else if (_mIsExpanded && _mMode == panel.Mode)
            {
                ClosePanel();
                return;
            }

            // The choice is recorded even when there is no selection, so the next selection opens
            // this mode.
            _mUserChoice = panel.Mode;
            await ActivateModeAsync();
        }

        private async Task ActivateModeAsync()
        {
            // Without a selection there is nothing to show, so the panel stays as it is.
            if (_mSelection == null || _mSelection.IsEmpty)
            {
                return;
            }

            _mDismissed = false;
            SwitchMode(ResolveMode());
            SetExpanded(true);
            UpdatePanels();
            await ShowCurrentModeAsync();
        }

        // Closing collapses the panel into its launcher; WebViews are released until the next selection
        private void ClosePanel()
        {
            // Marking the panel dismissed keeps it closed for the current selection; clearing the
            // choice lets ResolveMode fall back to its defaults next time.
            _mDismissed = true;
            _mUserChoice = null;
            SetExpanded(false);
            ReleaseWebViews();
            UpdatePanels();
        }
    }
}
