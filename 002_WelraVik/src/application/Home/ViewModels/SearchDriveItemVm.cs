using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using NLog;
using WelraVik.application.Home.Commands.ShareLinkCommandImplementations;
using WelraVik.application.Home.Enums;
using WelraVik.application.Home.Factories;
using WelraVik.application.Home.Queries;
using WelraVik.application.Home.ViewModels.SearchResults;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;

namespace WelraVik.application.Home.ViewModels
{
    /// <summary>
    /// One entry of the home search's drive list, with that drive's search: its results page by
    /// page, and the states the home view shows (waiting, no results, failed). The extra
    /// "pick another location" entry searches in a folder of a drive (FolderPath). The caller
    /// (UCHomeVM) holds Searching while a search or a page runs.
    /// </summary>
    public class SearchDriveItemVm : ObservableObject
    {
        private static readonly Logger Logger = LogHelper.GetLogger(nameof(SearchDriveItemVm));

        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly SearchDriveWELNOVELQuery _mSearchQuery;
        private readonly IConnectDriveWELNOVELCommand _mConnectDriveCommand;
        private readonly SearchResultItemViewModelFactory _mResultFactory;
        private Drive _mDrive;
        private string _mDriveLabel;
        private CancellationTokenSource _mSearchCancellation = new CancellationTokenSource();
        private SearchDriveParameters _mLastSearch;
        private string _mSearchHash;
        private string _mNextPageToken;
        private string _mFolderPath;
        private bool _mShowLocationFolderIcon;
        private bool _mShowNoResultsFound;
        private bool _mShowWaiting;
        private bool _mShowContinueWaiting;
        private bool _mShowSearchFailed;
        private bool _mShowNextPageFailed;

        public SearchDriveItemVm(Drive drive, IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
            : this(drive, getConnectedDrivesWELNOVELQuery, new SearchDriveWELNOVELQuery(), new ConnectDriveWELNOVELCommand())
        {
        }

        public SearchDriveItemVm(Drive drive, IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
            SearchDriveWELNOVELQuery searchQuery, IConnectDriveWELNOVELCommand connectDriveCommand)
        {
            _mDrive = drive ?? throw new ArgumentNullException(nameof(drive));
            _mDriveLabel = drive.Label;
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
            _mSearchQuery = searchQuery;
            _mConnectDriveCommand = connectDriveCommand;
            var shareLinkCommand = new ShareLinkWELNOVELCommand();
            _mResultFactory = new SearchResultItemViewModelFactory(new FolderShareLinkCommand(shareLinkCommand), new FileShareLinkCommand(shareLinkCommand));
            ConnectCommand = new RelayCommand(o => true, o => ExecuteConnect?.Invoke(DriveId));
        }

        /// <summary>
        /// Raised when a state the home view shows changed.
        /// </summary>
        public event Action SearchDriveItemPropertyChanged;

        /// <summary>
        /// Raised with the drive's id when the user asks to connect it from its results.
        /// </summary>
        public event Action<string> ExecuteConnect;

        public bool IsPickAnotherLocation { get; set; }

        public string DriveId => _mDrive.DriveId;

        public string DriveLabel
        {
            get => _mDriveLabel;
            set
            {
                _mDriveLabel = value;
                OnPropertyChanged();
            }
        }

        public DriveConnectionState ConnectionState => _mDrive.ConnectionState;

        public ObservableCollection<SearchResultItemVM> SearchResults { get; } = new ObservableCollection<SearchResultItemVM>();

        /// <summary>
        /// The query the results are for.
        /// </summary>
        public string SearchText { get; private set; }

        /// <summary>
        /// Whether the results are for the current query; false makes the next selection search
        /// again.
        /// </summary>
        public bool IsSearched { get; set; }

        public bool IsSearchCleared { get; set; } = true;

        public bool HasMorePages => _mNextPageToken != null;

        /// <summary>
        /// The folder the "pick another location" entry searches in, e.g. "/Shared/Team".
        /// </summary>
        public string FolderPath
        {
            get => _mFolderPath;
            set
            {
                _mFolderPath = value;
                OnPropertyChanged();
            }
        }

        public bool ShowLocationFolderIcon
        {
            get => _mShowLocationFolderIcon;
            set
            {
                _mShowLocationFolderIcon = value;
                OnPropertyChanged();
            }
        }

        public bool ShowNoResultsFound { get => _mShowNoResultsFound; set => SetShown(ref _mShowNoResultsFound, value); }

        public bool ShowWaiting { get => _mShowWaiting; set => SetShown(ref _mShowWaiting, value); }

        public bool ShowContinueWaiting { get => _mShowContinueWaiting; set => SetShown(ref _mShowContinueWaiting, value); }

        public bool ShowSearchFailed { get => _mShowSearchFailed; set => SetShown(ref _mShowSearchFailed, value); }

        public bool ShowNextPageFailed { get => _mShowNextPageFailed; set => SetShown(ref _mShowNextPageFailed, value); }

        /// <summary>
        /// Taken by the caller for a search or a page, so only one runs at a time.
        /// </summary>
        public AtomicBoolean Searching { get; } = new AtomicBoolean(false);

        /// <summary>
        /// Reset while the drive is being connected; paging waits for it.
        /// </summary>
        public EventWaitHandle UpdatingStatusWaitHandle { get; } = new ManualResetEvent(true);

        /// <summary>
        /// Reset by the caller while a search or a page runs.
        /// </summary>
        public ManualResetEvent SearchFinished { get; } = new ManualResetEvent(true);

        public ICommand ConnectCommand { get; }

        /// <summary>
        /// Runs a new search; the results of an earlier one are dropped.
        /// </summary>
        public async Task Search(string query, SearchTypeListEnum type, SearchUpdatedBy updatedBy, SearchUpdated updated)
        {
            var cancellation = new CancellationTokenSource();
            Interlocked.Exchange(ref _mSearchCancellation, cancellation).Cancel();

            SearchText = query;
            IsSearched = true;
            ShowNoResultsFound = false;
            ShowSearchFailed = false;
            ShowNextPageFailed = false;
            SearchResults.Clear();
            _mNextPageToken = null;
            _mLastSearch = new SearchDriveParameters
            {
                DriveId = DriveId,
                Query = query,
                Type = type,
                UpdatedBy = updatedBy,
                Updated = updated,
                FolderPath = IsPickAnotherLocation ? FolderPath : null
            };
            _mSearchHash = Hash(_mLastSearch);

            var page = await _mSearchQuery.Get(_mLastSearch);
            if (cancellation.IsCancellationRequested)
            {
                return;
            }

            if (page.IsFailed)
            {
                Logger.Warn($"Search failed on drive {DriveId}: {string.Join("; ", page.Errors.Select(e => e.Message))}");
                IsSearched = false;
                ShowSearchFailed = true;
                return;
            }

            AddResults(page.Value);
            ShowNoResultsFound = SearchResults.Count == 0;
        }

        /// <summary>
        /// Adds the next page of the current search, if there is one.
        /// </summary>
        public async Task ContinueSearch()
        {
            if (_mLastSearch == null || _mNextPageToken == null)
            {
                return;
            }

            var cancellation = _mSearchCancellation;
            _mLastSearch.PageToken = _mNextPageToken;
            ShowNextPageFailed = false;
            var page = await _mSearchQuery.Get(_mLastSearch);
            if (cancellation.IsCancellationRequested)
            {
                return;
            }

            if (page.IsFailed)
            {
                ShowNextPageFailed = true;
                return;
            }

            AddResults(page.Value);
        }

        /// <summary>
        /// Stops waiting for a running search: its results will be dropped. Waits (up to five
        /// seconds) until the caller has released it.
        /// </summary>
        public async Task CancelPreviousSearch()
        {
            _mSearchCancellation.Cancel();
            await Task.Run(() => SearchFinished.WaitOne(TimeSpan.FromSeconds(5)));
        }

        public void ClearSearch()
        {
            _mSearchCancellation.Cancel();
            SearchResults.Clear();
            SearchText = null;
            IsSearched = false;
            IsSearchCleared = true;
            _mLastSearch = null;
            _mNextPageToken = null;
            ShowNoResultsFound = false;
            ShowSearchFailed = false;
            ShowNextPageFailed = false;
        }

        /// <summary>
        /// Asks Core to connect the drive; the drive list then follows Core's change.
        /// </summary>
        public async Task ConnectDrive()
        {
            UpdatingStatusWaitHandle.Reset();
            try
            {
                var result = await _mConnectDriveCommand.Execute(DriveId);
                if (result.IsFailed)
                {
                    Logger.Warn($"Could not connect drive {DriveId}: {string.Join("; ", result.Errors.Select(e => e.Message))}");
                    return;
                }

                if (result.Value.StatusCode == ConnectDriveStatusCode.Success)
                {
                    _mDrive.ConnectionState = DriveConnectionState.Connected;
                    _ = _mGetConnectedDrivesWELNOVELQuery?.ClearCache();
                    OnPropertyChanged(nameof(ConnectionState));
                    SearchDriveItemPropertyChanged?.Invoke();
                }
            }
            finally
            {
                UpdatingStatusWaitHandle.Set();
            }
        }

        /// <summary>
        /// Takes the drive as Core now reports it; true when what the results depend on changed
        /// (connection, letter, mount point or label).
        /// </summary>
        public bool UpdateDriveState(Drive drive) => UpdateDriveState(drive, drive?.Label);

        public bool UpdateDriveState(Drive drive, string label)
        {
            if (drive == null)
            {
                return false;
            }

            var changed = _mDrive.DriveId != drive.DriveId || _mDrive.ConnectionState != drive.ConnectionState
                || _mDrive.Letter != drive.Letter || _mDrive.MountPoint != drive.MountPoint || DriveLabel != label;
            _mDrive = drive;
            DriveLabel = label;
            if (changed)
            {
                OnPropertyChanged(nameof(ConnectionState));
                SearchDriveItemPropertyChanged?.Invoke();
            }

            return changed;
        }

        private void AddResults(SearchDrivePage page)
        {
            _mNextPageToken = page.NextPageToken;
            foreach (var item in page.Items ?? Enumerable.Empty<IPC.SearchResultItem>())
            {
                try
                {
                    var result = _mResultFactory.Create(new SearchResultItemViewModelCreateParameters(item, _mDrive, _mSearchHash, _mLastSearch.Query));
                    result.ItemIndex = SearchResults.Count;
                    SearchResults.Add(result);
                }
                catch (Exception e)
                {
                    Logger.Warn(e, $"Search result {item.Path} skipped.");
                }
            }

            OnPropertyChanged(nameof(HasMorePages));
        }

        private void SetShown(ref bool field, bool value)
        {
            field = value;
            SearchDriveItemPropertyChanged?.Invoke();
        }

        /// <summary>
        /// Tells searches apart in the click events without their text.
        /// </summary>
        private static string Hash(SearchDriveParameters search)
        {
            using (var sha = SHA256.Create())
            {
                var text = string.Join("|", search.DriveId, search.Query, search.Type, search.UpdatedBy, search.Updated, search.FolderPath);
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Take(8).Select(b => b.ToString("x2")));
            }
        }
    }
}
