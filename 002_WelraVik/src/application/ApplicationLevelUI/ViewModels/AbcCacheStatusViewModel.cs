/*
 * Loads per-profile cache usage from the injected provider and turns it into a status-bar total
 * plus a list of per-profile rows, hiding itself when there is no data or the load fails.
 * InitializeAsync does all of the work. OnWindowOpened, RefreshIfActive and the timer's Tick all
 * call it. The _mIsWindowOpen flag is shared between these methods: the 10-second DispatcherTimer
 * is started only after a successful load while the flag is set, and OnWindowClosed clears the
 * flag and stops the timer.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Common;
using WelraVik.IPC.Queries;
using WelraVik.Properties;
using WelraVik.Utils;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class AbcCacheStatusViewModel : ObservableObject
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private const int RefreshIntervalSeconds = 10;

        private readonly IAbcCacheDataProvider _mCacheDataProvider;
        /// <summary>
        /// Re-runs InitializeAsync every RefreshIntervalSeconds once started. A failed load does
        /// not stop a timer that is already running.
        /// </summary>
        private readonly DispatcherTimer _mRefreshTimer;
        private bool _mIsWindowOpen;

        public ObservableCollection<AbcProfileCacheDisplayItem> ProfileCacheItems { get; } = new ObservableCollection<AbcProfileCacheDisplayItem>();

        private bool _mIsVisible;
        public bool IsVisible
        {
            get => _mIsVisible;
            set
            {
                _mIsVisible = value;

                if (!value)
                {
                    // Hiding the indicator also closes its popup, so the popup never stays open
                    // without its indicator.
                    IsPopupOpen = false;
                }

                OnPropertyChanged(nameof(IsVisible));
            }
        }

        private string _mTotalCacheDisplay;
        public string TotalCacheDisplay
        {
            get => _mTotalCacheDisplay;
            set
            {
                _mTotalCacheDisplay = value;
                OnPropertyChanged(nameof(TotalCacheDisplay));
            }
        }

        private string _mPopupHeaderDisplay;
        public string PopupHeaderDisplay
        {
            get => _mPopupHeaderDisplay;
            set
            {
                _mPopupHeaderDisplay = value;
                OnPropertyChanged(nameof(PopupHeaderDisplay));
            }
        }

        private bool _mIsPopupOpen;

        public bool IsPopupOpen
        {
            get => _mIsPopupOpen;
            set
            {
                _mIsPopupOpen = value;
                OnPropertyChanged(nameof(IsPopupOpen));
            }
        }

        public AbcCacheStatusViewModel(IAbcCacheDataProvider cacheDataProvider)
        {
            _mCacheDataProvider = cacheDataProvider;
            PopupHeaderDisplay = Resources.AbcCachePopupHeader_Text;

            _mRefreshTimer = new DispatcherTimer(DispatcherPriority.Normal)
            {
                Interval = TimeSpan.FromSeconds(RefreshIntervalSeconds)
            };
            // InitializeAsync catches its own exceptions, so this async event handler has nothing
            // left to throw.
            _mRefreshTimer.Tick += async (s, e) => await InitializeAsync();
        }

        public async Task OnWindowOpened()
        {
            _mIsWindowOpen = true;
            await InitializeAsync();
        }

        public void OnWindowClosed()
        {
            _mIsWindowOpen = false;
            _mRefreshTimer.Stop();
        }

        /// <summary>
        /// Reloads only while the window is marked open; otherwise the call does nothing.
        /// </summary>
        public async Task RefreshIfActive()
        {
            if (!_mIsWindowOpen)
            {
                return;
            }

            await InitializeAsync();
        }

        public async Task InitializeAsync()
        {
            try
            {
                var statusResult = await _mCacheDataProvider.GetCacheUsageAsync();

                // A failed result, a null list and an empty list all lead to the same outcome: the
                // indicator is hidden and the collection keeps its previous rows.
                if (statusResult.IsFailed || statusResult.Value == null || !statusResult.Value.Any())
                {
                    IsVisible = false;
                    return;
                }

                var profiles = statusResult.Value;
                // The total is shown only when every profile is complete. For example, with three
                // profiles where one is still filling, the bar shows the initializing text instead
                // of a partial sum.
                var allComplete = profiles.All(p => p.IsCacheComplete);

                if (allComplete)
                {
                    var totalCacheUsed = profiles.Sum(p => p.CacheUsedBytes).ToHumanSizeOneDecimal();
                    TotalCacheDisplay = string.Format(Resources.AbcCacheStatusBar_Text, totalCacheUsed);
                }
                else
                {
                    TotalCacheDisplay = string.Format(Resources.AbcCacheStatusBar_Text, Resources.AbcCacheInitializing_Text);
                }

                var profileItems = BuildProfileDisplayItems(profiles);
                // Clears and refills the existing collection rather than replacing it, so views
                // bound to ProfileCacheItems keep the same instance.
                ProfileCacheItems.Clear();
                foreach (var item in profileItems)
                {
                    ProfileCacheItems.Add(item);
                }

                IsVisible = true;

                // A direct call to InitializeAsync without OnWindowOpened shows the data but never
                // starts periodic refresh.
                if (_mIsWindowOpen)
                {
                    _mRefreshTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to load ABC cache usage data");
                IsVisible = false;
            }
        }

        private System.Collections.Generic.List<AbcProfileCacheDisplayItem> BuildProfileDisplayItems(System.Collections.Generic.List<IPC.Models.AbcProfileCacheUsage> profiles)
        {
            // If any domain appears more than once, every row gets the "Domain (Username)" form,
            // not only the duplicates. For example, domains d1, d1 and d2 give three labelled
            // rows, including "d2 (user)".
            var anyDomainHasMultipleUsers = profiles
                .GroupBy(p => p.Domain)
                .Any(g => g.Count() > 1);

            return profiles
                .Select(profile => new AbcProfileCacheDisplayItem
                {
                    DisplayName = anyDomainHasMultipleUsers
                        ? $"{profile.Domain} ({profile.Username})"
                        : profile.Domain,
                    CacheUsedDisplay = profile.IsCacheComplete
                        ? profile.CacheUsedBytes.ToHumanSizeOneDecimal()
                        : Resources.AbcCacheInitializing_Text
                })
                .ToList();
        }
    }

    /// <summary>
    /// Holds one popup row: a label and either a formatted size or the initializing text.
    /// </summary>
    public class AbcProfileCacheDisplayItem
    {
        public string DisplayName { get; set; }
        public string CacheUsedDisplay { get; set; }
    }
}
