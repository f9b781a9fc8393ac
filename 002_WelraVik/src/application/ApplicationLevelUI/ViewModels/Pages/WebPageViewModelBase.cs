/*
 * Hosts a page of the application UI inside an embedded browser. It turns the selected profile's
 * drive and a page path into a navigable URL through the navigate-URL query, and wraps that URL in
 * a GenericWebViewViewModel that is replaced whole on every reload. A per-instance semaphore
 * serializes those replacements. A process-wide set clears each scheme-and-host's cookies once
 * until the shared state manager next asks for a refresh. Messages posted by the page are parsed
 * off the UI thread and turned into open, select, share or reload actions, while state-manager
 * events are relayed as this object's own change notifications until Dispose detaches them.
 */
namespace WelraVik.application.ApplicationLevelUI.ViewModels.Pages
{
    using CefSharp;
    using global::Common;
    using FluentResults;
    using WelraVik.application.ApplicationLevelUI.Factories;
    using WelraVik.application.ApplicationLevelUI.Helpers;
    using WelraVik.application.ApplicationLevelUI.Model;
    using WelraVik.application.ApplicationLevelUI.Services;
    using WelraVik.application.Home.Commands.ShareLinkCommandImplementations;
    using WelraVik.application.WebView.ViewModels;
    using WelraVik.IPC;
    using WelraVik.IPC.Commands;
    using WelraVik.IPC.Models;
    using WelraVik.IPC.Queries;
    using WelraVik.Properties;
    using WelraVik.Utils;
    using WelraVik.ViewModel;
    using Newtonsoft.Json;
    using NLog;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using Application = System.Windows.Application;

    /// <summary>
    /// Derived pages supply the identity and icon members and may override PageUrl and
    /// HandleCustomWebMessage; everything else about loading and messaging is shared here.
    /// </summary>
    public abstract class WebPageViewModelBase : ObservableObject, IApplicationLevelUIPageViewModel, IDisposable
    {
        protected readonly Logger _mLogger;
        protected readonly IGetNavigateServicesUrlWELNOVELQuery _mGetNavigateServicesUrlCommand;
        protected readonly WebPageStateManager _mStateManager;
        protected readonly string _pageUrl;
        private GenericWebViewViewModel? _mWebViewViewModel;
        private readonly IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityWELNOVELQuery;
        /// <summary>
        /// Both share-link commands wrap the same ShareLinkWELNOVELCommand instance; the factory
        /// turns a drive plus an item path and type into an item that can be opened, selected or
        /// shared.
        /// </summary>
        private IFactory<ApplicationLevelUIItem, ApplicationLevelUIItemCreateParameters> _mApplicationLevelUIItemFactory;
        private bool _mDisposed = false;

        /// <summary>
        /// Static, so it is shared by every page instance in the process; only the keys matter, so
        /// the dictionary acts as a concurrent set of domains whose cookies were already deleted.
        /// </summary>
        private static readonly ConcurrentDictionary<string, byte> s_CookiesClearedForDomain = new();
        /// <summary>
        /// One semaphore per domain, created on first use and kept for the process lifetime, so
        /// cookie clearing for a domain is serialized across all pages.
        /// </summary>
        private static readonly ConcurrentDictionary<string, SemaphoreSlim> s_DomainInitLocks = new();

        protected WebPageViewModelBase(IGetNavigateServicesUrlWELNOVELQuery getNavigateServicesUrlCommand, WebPageStateManager stateManager, string pageUrl, IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery)
        {
            this._mLogger = LogHelper.GetLogger(this.GetType().Name);
            this._mGetNavigateServicesUrlCommand = getNavigateServicesUrlCommand;
            this._mStateManager = stateManager;
            this._pageUrl = pageUrl;
            this._mGetCauAvailabilityWELNOVELQuery = getCauAvailabilityWELNOVELQuery;
            var shareLinkCommand = new ShareLinkWELNOVELCommand();
            this._mApplicationLevelUIItemFactory = new ApplicationLevelUIItemFactory(new FolderShareLinkCommand(shareLinkCommand), new FileShareLinkCommand(shareLinkCommand));
            // These subscriptions keep this instance referenced by the state manager until Dispose
            // removes them.
            _mStateManager.WebPagesNeedRefresh += OnStateManagerRefreshRequested;
            _mStateManager.PropertyChanged += OnStateManagerPropertyChanged;
        }

        /// <summary>
        /// Count of one, so InitializeWebView and OpenPageUrlInWebView never interleave their
        /// dispose-then-create of WebViewViewModel.
        /// </summary>
        protected readonly SemaphoreSlim _mWebViewInitializationLock = new SemaphoreSlim(1, 1);
        public abstract string ReferenceID { get; }
        public abstract string IconKey { get; }
        public abstract string SelectedIconKey { get; }
        public abstract string ToolTipText { get; }
        public bool ShowSyncProgress => false;
        public string? BadgeInformation => null;
        private bool _mIsVisible = true;
        public bool IsVisible
        {
            get => _mIsVisible;
            set
            {
                // Skipping equal values avoids raising a change notification when nothing changed.
                if (_mIsVisible == value)
                {
                    return;
                }
                _mIsVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// Gets or sets the state of airplane mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the application is in airplane mode; otherwise, <c>false</c>.
        /// </value>
        public bool IsAirplaneMode
        {
            // The value lives in the shared state manager; this class learns of changes through
            // OnStateManagerPropertyChanged, not through this setter.
            get => _mStateManager.IsAirplaneMode;
            set => _mStateManager.IsAirplaneMode = value;
        }

        public bool IsOffline => _mStateManager.IsOffline;

        public virtual bool ShowWebView => _mStateManager.ShouldShowWebPages;

        public virtual bool ShowNoConnectedDrives => _mStateManager.ShouldShowNoConnectedDrives;

        public virtual bool ShowNoDrivesAdded => _mStateManager.ShouldShowNoDrivesAdded;

        public virtual ProfileViewModel? SelectedProfile => _mStateManager.SelectedProfile;

        /// <summary>
        /// Picks the first mounted drive, otherwise the first drive; null when there is no profile,
        /// no drive list or an empty one. For drives [A unmounted, B mounted] it yields B; for [A,
        /// B] both unmounted it yields A.
        /// </summary>
        public string? SelectedProfileDriveID => SelectedProfile?.Drives == null || SelectedProfile.Drives.Count == 0
            ? null
            : (SelectedProfile.Drives.FirstOrDefault(d => d.Mounted) ?? SelectedProfile.Drives.First()).DriveId;

        public bool HasOfflineFolders => _mStateManager.HasOfflineFolders;

        /// <summary>
        /// Recomputed on every read; bindings are told to re-read it when ShouldShowNoDrivesAdded
        /// or SelectedProfile changes.
        /// </summary>
        public bool AllowUsersToManageDrives => UCUtils.GetAllowUsersToManageDrivesFlag();

        public GenericWebViewViewModel? WebViewViewModel
        {
            get => _mWebViewViewModel;
            protected set
            {
                _mWebViewViewModel = value;
                OnPropertyChanged(nameof(WebViewViewModel));
            }
        }

        /// <summary>
        /// The URL is not resolved here: the new view model receives a provider delegate, and
        /// resolution, cookie clearing and failure handling happen when that delegate is invoked.
        /// </summary>
        public virtual async Task InitializeWebView(string relativeUrl = "")
        {
            // If the profile has no drive ID yet (e.g. SelectedPageKey raced ahead of DriveIDs),
            // skip gracefully — WebPagesNeedRefresh will fire again once drives are loaded.
            if (SelectedProfileDriveID == null)
            {
                this._mLogger.Debug($"{this.GetType().Name}: Skipping InitializeWebView - no drive available yet. WebPagesNeedRefresh will retrigger once drives are loaded.");
                return;
            }

            await _mWebViewInitializationLock.WaitAsync();
            try
            {
                // The old view model is disposed before being cleared so its browser resources are
                // released before a replacement exists.
                this.WebViewViewModel?.Dispose();
                this.WebViewViewModel = null;

                // Declared before assignment so the lambda captures the variable; once the
                // provider runs it refers to this very instance, which
                // ResolveUrlAndPrepareCefAsync uses to tell whether it is still current.
                GenericWebViewViewModel? createdVm = null;
                createdVm = new GenericWebViewViewModel(
                    urlProvider: async () => await ResolveUrlAndPrepareCefAsync(relativeUrl, createdVm!),
                    getCauAvailabilityWELNOVELQuery: _mGetCauAvailabilityWELNOVELQuery)
                {
                    WebMessageReceived = OnWebMessageReceived,
                    RefreshRequested = OnRefreshRequested,
                };
                this.WebViewViewModel = createdVm;
            }
            finally
            {
                _mWebViewInitializationLock.Release();
            }
        }

        /// <summary>
        /// On a missing URL it clears WebViewViewModel only if it still holds owningVm, since a
        /// later call may already have installed a newer one; the owner is disposed either way and
        /// null is returned. That reset runs on the WPF dispatcher, where the property's change
        /// notification is raised.
        /// </summary>
        private async Task<string?> ResolveUrlAndPrepareCefAsync(string relativeUrl, GenericWebViewViewModel owningVm)
        {
            string? url = await this.GetWebViewUrl(relativeUrl);
            if (string.IsNullOrEmpty(url))
            {
                this._mLogger.Error($"Failed to get URL for {this.GetType().Name}; resetting WebView so next tab-reselect retries.");
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    if (ReferenceEquals(this.WebViewViewModel, owningVm))
                    {
                        this.WebViewViewModel = null;
                    }
                    owningVm?.Dispose();
                });
                return null;
            }

            try
            {
                CefLazyInitializer.EnsureInitialized();
                Uri webViewUri = new(url);
                string domain = $"{webViewUri.Scheme}://{webViewUri.Host}";

                SemaphoreSlim initLock = s_DomainInitLocks.GetOrAdd(domain, _ => new SemaphoreSlim(1, 1));
                await initLock.WaitAsync();
                try
                {
                    // TryAdd succeeds only for the first caller since the set was last cleared;
                    // holding the domain lock keeps other pages waiting until the deletion call
                    // returns. An empty cookie name asks CefSharp to delete every cookie for that
                    // URL.
                    if (s_CookiesClearedForDomain.TryAdd(domain, 0))
                    {
                        Cef.GetGlobalCookieManager().DeleteCookies(domain, string.Empty);
                        this._mLogger.Debug($"Cleared cookies for domain: {domain}");
                    }
                    else
                    {
                        this._mLogger.Debug($"Cookies for domain already cleared this session: {domain}");
                    }
                }
                finally
                {
                    initLock.Release();
                }
            }
            catch (Exception ex)
            {
                this._mLogger.Warn($"Failed to perform domain-scoped initialization. Error: {ex.Message}");
            }

            return url;
        }

        /// <summary>
        /// Loads an already resolved URL directly, without a provider delegate and without the
        /// cookie-clearing step. Blank input is ignored, and exceptions are logged rather than
        /// rethrown.
        /// </summary>
        public virtual async Task OpenPageUrlInWebView(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                this._mLogger.Warn("OpenPageUrlInWebView: URL is null or empty");
                return;
            }

            // Add runtime parameters to the URL before loading it
            url = ALUIHelpers.AddRuntimeParametersToALUIUri(url);
            try
            {
                this._mLogger.Info($"OpenPageUrlInWebView: Opening URL in WebView: {url}");

                // Always recreate the WebViewModel to ensure prompts and navigation handlers
                // are properly set up. Reusing an existing WebViewModel causes the destroyed
                // prompt handler issue because the old ChromiumWebBrowser gets destroyed
                // when switching tabs, but the new window's events still point to the old instance.
                await _mWebViewInitializationLock.WaitAsync();
                try
                {
                    this.WebViewViewModel?.Dispose();
                    this.WebViewViewModel = null;

                    // This overload takes the fixed URL instead of a provider, so no drive lookup
                    // happens for it.
                    this.WebViewViewModel = new GenericWebViewViewModel(url, this._mGetCauAvailabilityWELNOVELQuery!, null)
                    {
                        WebMessageReceived = OnWebMessageReceived,
                        RefreshRequested = OnRefreshRequested
                    };

                    this._mLogger.Info($"OpenPageUrlInWebView: Successfully loaded URL in WebView: {url}");
                }
                finally
                {
                    _mWebViewInitializationLock.Release();
                }
            }
            catch (Exception ex)
            {
                this._mLogger.Error(ex, $"Failed to open URL in WebView: {url}");
            }
        }

        /// <summary>
        /// Opens a path relative to the page URL in the WebView for <see cref="SelectedProfileDriveID"/>.
        /// </summary>
        public async Task OpenRelativeToDefaultInWebView(string relativePath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(relativePath))
                {
                    await InitializeWebView();
                    return;
                }

                var driveIdToUse = SelectedProfileDriveID;
                if (driveIdToUse == null)
                {
                    _mLogger.Error($"{nameof(OpenRelativeToDefaultInWebView)}: No drive available for {SelectedProfile}");
                    return;
                }

                var fullUrl = ALUIHelpers.AddRuntimeParametersToALUIUri(PageUrl, relativePath);
                var urlResult = await _mGetNavigateServicesUrlCommand.Get(driveIdToUse, fullUrl);
                if (urlResult.IsFailed)
                {
                    _mLogger.Error($"{nameof(OpenRelativeToDefaultInWebView)}: Failed to resolve navigate URL. Error: {urlResult.Errors?.FirstOrDefault()}");
                    return;
                }

                await OpenPageUrlInWebView(urlResult.Value);
            }
            catch (Exception ex)
            {
                _mLogger.Error(ex, "OpenRelativeToDefaultInWebView failed");
            }
        }

        /// <summary>
        /// Opens a configured Page Host URL without appending any relative route.
        /// Selected-profile context provides drive/account while query params provide destination context.
        /// </summary>
        public async Task OpenCustomEndpointInWebView(
            string endpoint,
            IReadOnlyList<KeyValuePair<string, string>> parameters)
        {
            if (string.IsNullOrWhiteSpace(endpoint))
            {
                await InitializeWebView();
                return;
            }

            var driveIdToUse = SelectedProfileDriveID;
            if (driveIdToUse == null)
            {
                _mLogger.Error($"{nameof(OpenCustomEndpointInWebView)}: no drive available for {SelectedProfile}");
                return;
            }

            var endpointWithParameters = AppendQueryParameters(endpoint, parameters);
            var fullUrl = ALUIHelpers.AddRuntimeParametersToALUIUri(endpointWithParameters);
            // Reuse drive-specific navigate URL normalization for endpoint overrides.
            var urlResult = await _mGetNavigateServicesUrlCommand.Get(driveIdToUse, fullUrl);
            if (urlResult.IsFailed)
            {
                _mLogger.Error($"{nameof(OpenCustomEndpointInWebView)}: failed to resolve navigate URL. Error: {urlResult.Errors?.FirstOrDefault()}");
                return;
            }

            await OpenPageUrlInWebView(urlResult.Value);
        }

        /// <summary>
        /// The fragment is kept after the new query. For endpoint "/p?x=1#top" and the pair ("a b",
        /// "c") the result is "/p?x=1&amp;a%20b=c#top"; a null or empty list returns the endpoint
        /// unchanged.
        /// </summary>
        private static string AppendQueryParameters(string endpoint, IReadOnlyList<KeyValuePair<string, string>> parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                return endpoint;
            }

            string query = string.Join("&", parameters.Select(p =>
                $"{Uri.EscapeDataString(p.Key)}={Uri.EscapeDataString(p.Value)}"));

            int hashIndex = endpoint.IndexOf('#');
            string baseUrl = hashIndex >= 0 ? endpoint.Substring(0, hashIndex) : endpoint;
            string fragment = hashIndex >= 0 ? endpoint.Substring(hashIndex) : string.Empty;
            // Appends with "&" when the base already has a query, otherwise starts one with "?".
            string separator = baseUrl.Contains("?") ? "&" : "?";

            return $"{baseUrl}{separator}{query}{fragment}";
        }

        /// <summary>
        /// Returns null both when no drive is available and when the query fails;
        /// ResolveUrlAndPrepareCefAsync treats null or empty as failure.
        /// </summary>
        public async Task<string?> GetWebViewUrl(string relativeUrl = "")
        {
            var driveIdToUse = SelectedProfileDriveID;
            if (driveIdToUse == null)
            {
                _mLogger.Debug($"Skipping {GetType().Name} URL resolution for {SelectedProfile} - no drives are available yet");
                return null;
            }

            var fullUrl = ALUIHelpers.AddRuntimeParametersToALUIUri(PageUrl, relativeUrl);
            var urlResult = await _mGetNavigateServicesUrlCommand.Get(driveIdToUse, fullUrl);
            if (urlResult.IsFailed)
            {
                this._mLogger.Error($"Failed to get {this.GetType().Name} URL for {driveIdToUse}. Error: {urlResult.Errors?.FirstOrDefault()}");
                return null;
            }
            return urlResult.Value;
        }

        /// <summary>
        /// Being an async void event handler, it must catch its own exceptions; work inside
        /// Task.Run is awaited, so its failures also reach the catch below. The custom converter
        /// yields a message subtype, and the switch dispatches on that runtime type.
        /// </summary>
        protected async void OnWebMessageReceived(object? sender, JavascriptMessageReceivedEventArgs e)
        {
            try
            {
                var jsonMessage = e.Message.ToString();
                this._mLogger.Debug("Received web message: " + jsonMessage);

                var webMessage = JsonConvert.DeserializeObject<ALUIHomeWebMessage>(jsonMessage!, new ALUIHomeWebMessageConverter());
                // Avoid awaiting on the UI and Dispatcher thread to prevent deadlocks 
                await Task.Run(async () =>
                {
                    switch (webMessage)
                    {
                        // Each drive of the profile is tried in list order and the first
                        // successful open ends the handler; the error widget appears only when
                        // every drive fails.
                        case ALUIHomeOpenItemWebMessage openItemMessage:
                            foreach (var drive in SelectedProfile?.Drives)
                            {
                                var aluiItem = _mApplicationLevelUIItemFactory.Create(new(drive, openItemMessage.Params.Item.Path, openItemMessage.Params.Item.Type));
                                if (aluiItem.OpenItem())
                                {
                                    return;
                                }
                            }
                            await AsyncDisplayError();
                            break;

                        // Same drive-by-drive search as opening, but reveals the item instead of
                        // opening it.
                        case ALUIHomeSelectItemMessage openItemMessage:
                            foreach (var drive in SelectedProfile?.Drives)
                            {
                                var aluiItem = _mApplicationLevelUIItemFactory.Create(new(drive, openItemMessage.Params.Item.Path, openItemMessage.Params.Item.Type));
                                if (aluiItem.SelectItem())
                                {
                                    return;
                                }
                            }
                            await AsyncDisplayError();
                            break;

                        case ALUIHomeOpenShareMessage openShareMessage:
                            // Mounted drives sort first, then authenticated ones; the sort is
                            // stable, so ties keep list order. For [A unmounted, B mounted
                            // unauthenticated, C mounted authenticated] the target is C.
                            var targetDrive = this.SelectedProfile?.Drives?.OrderByDescending(d => d.Mounted).ThenByDescending(d => d.Authenticated).FirstOrDefault();
                            if (targetDrive == null)
                            {
                                this._mLogger.Error($"Failed to get Share URL for {this.SelectedProfile} as no drives are available");
                                break;
                            }
                            await _mApplicationLevelUIItemFactory.Create(new(targetDrive, openShareMessage.Params.Item.Path, openShareMessage.Params.Item.Type)).OpenShare();
                            break;

                        // Reload rebuilds the whole web view model with the default relative URL.
                        case ALUIHomeReloadPageMessage:
                            // Reload the current page
                            await InitializeWebView();
                            break;

                        // A null deserialization result matches no type pattern and also lands
                        // here.
                        default:
                            // Handle derived class specific messages
                            await HandleCustomWebMessage(webMessage);
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                this._mLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Derived pages may compute their base URL; by default it is the constructor argument.
        /// </summary>
        protected virtual string PageUrl => _pageUrl;

        /// <summary>
        /// No-op by default, so unrecognised messages are dropped.
        /// </summary>
        protected virtual Task HandleCustomWebMessage(ALUIHomeWebMessage message) => Task.CompletedTask;

        /// <summary>
        /// Chooses the message by network availability: path-not-found text when the network is up,
        /// no-internet text otherwise.
        /// </summary>
        private async Task AsyncDisplayError()
        {
            var availability = await IPC.WELNOVELCommands.IsNetworkAvailable(null);
            if (availability)
            {
                WidgetMessages.ShowWidgetErrorMessage(Resources.PathNotFoundAction_Text);
            }
            else
            {
                WidgetMessages.ShowWidgetErrorMessage(Resources.HomeNoInternetAction_Text);
            }
        }

        /// <summary>
        /// A refresh from the web view rebuilds it with the default relative URL.
        /// </summary>
        protected virtual async void OnRefreshRequested(object? sender, EventArgs e)
        {
            await InitializeWebView();
        }

        /// <summary>
        /// Ignored while web pages are hidden. Clearing the static set makes the next URL
        /// resolution by any page delete that domain's cookies again. Only the page whose
        /// ReferenceID matches SelectedPageKey ordinally rebuilds; every other page releases its
        /// browser.
        /// </summary>
        protected virtual async void OnStateManagerRefreshRequested()
        {
            if (!ShowWebView)
            {
                return;
            }

            s_CookiesClearedForDomain.Clear();

            if (string.Equals(_mStateManager.SelectedPageKey, ReferenceID, StringComparison.Ordinal))
            {
                await InitializeWebView();
            }
            else
            {
                ReleaseWebView();
            }
        }

        /// <summary>
        /// Maps state-manager property names to this object's names so bindings refresh; some
        /// changes raise two names because more than one property here depends on them.
        /// </summary>
        protected virtual void OnStateManagerPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(WebPageStateManager.IsAirplaneMode):
                    OnPropertyChanged(nameof(IsAirplaneMode));
                    break;

                case nameof(WebPageStateManager.IsOffline):
                    OnPropertyChanged(nameof(IsOffline));
                    break;

                case nameof(WebPageStateManager.ShouldShowWebPages):
                    OnPropertyChanged(nameof(ShowWebView));
                    break;

                case nameof(WebPageStateManager.ShouldShowNoConnectedDrives):
                    OnPropertyChanged(nameof(ShowNoConnectedDrives));
                    break;

                case nameof(WebPageStateManager.ShouldShowNoDrivesAdded):
                    OnPropertyChanged(nameof(ShowNoDrivesAdded));
                    OnPropertyChanged(nameof(AllowUsersToManageDrives));
                    break;

                case nameof(WebPageStateManager.SelectedProfile):
                    OnPropertyChanged(nameof(SelectedProfile));
                    OnPropertyChanged(nameof(AllowUsersToManageDrives));
                    break;

                case nameof(WebPageStateManager.HasOfflineFolders):
                    OnPropertyChanged(nameof(HasOfflineFolders));
                    // Raised by string because no member by that name is declared in this class.
                    OnPropertyChanged("OfflineFoldersSubscribed");
                    break;
            }
        }

        /// <summary>
        /// Disposes and drops the current view model; the next InitializeWebView creates a fresh
        /// one.
        /// </summary>
        public void ReleaseWebView()
        {
            this.WebViewViewModel?.Dispose();
            this.WebViewViewModel = null;
        }

        /// <summary>
        /// Repeat calls return early. Unsubscribing before releasing means no later refresh event
        /// from the state manager can rebuild the web view on this instance.
        /// </summary>
        public void Dispose()
        {
            if (_mDisposed)
            {
                return;
            }
            _mStateManager.WebPagesNeedRefresh -= OnStateManagerRefreshRequested;
            _mStateManager.PropertyChanged -= OnStateManagerPropertyChanged;
            ReleaseWebView();
            _mDisposed = true;
        }
    }
}
