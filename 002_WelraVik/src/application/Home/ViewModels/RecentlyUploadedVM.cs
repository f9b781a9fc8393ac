using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using WelraVik.ViewModel;

namespace WelraVik.application.Home.ViewModels
{
    /// <summary>
    /// The home tab's recent activity: uploads, the user's cloud activity and the transfers in
    /// progress, newest first. Transfer updates patch the rows in progress in place while they
    /// can; a finished upload rebuilds the list. A timer refreshes the relative times shown.
    /// </summary>
    public class RecentlyUploadedVM : RecentUploadsBaseVM
    {
        private static readonly TimeSpan TimeTextRefreshInterval = TimeSpan.FromMinutes(1);

        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesQuery;
        private DispatcherTimer _mUpdateTimeTimer;

        public RecentlyUploadedVM(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
            : base(getConnectedDrivesWELNOVELQuery, LogHelper.GetLogger(nameof(RecentlyUploadedVM)))
        {
            _mGetConnectedDrivesQuery = getConnectedDrivesWELNOVELQuery;
            TransferProgressManager.TransferProgressDataEvent += OnTransferProgressDataEvent;
        }

        public bool ShowNoRecentFiles => RecentActivity.Count == 0;

        /// <summary>
        /// Rebuilds the list: the recent files of all drives, or with a drive id only those of the
        /// drives of that drive's user and domain. The transfers in progress stay on top.
        /// </summary>
        public override async Task InitData(string driveID = "")
        {
            StartTimeTextTimer();
            var drives = await _mGetConnectedDrivesQuery.Get();
            var uploadingItems = RemoveUploadingItemsFromRecentActivity();
            var recentActivity = await GetRecentActivity(drives, driveID);
            UpdateRecentActivityList(recentActivity, drives);
            AddUploadedItemsToRecentActivity(drives);
            UpdateUploadingItemsList(uploadingItems, drives);
            AddUploadingItemsIntoRecentActivity(uploadingItems);
            UpdateRecentItemIndex();
            OnPropertyChanged(nameof(ShowNoRecentFiles));
        }

        /// <summary>
        /// Raised by the transfer tracker on any thread; the list is changed on the widget's
        /// thread.
        /// </summary>
        protected override void OnTransferProgressDataEvent()
        {
            UCWidgetVM.ViewDispatcher?.InvokeAsync(async () =>
            {
                try
                {
                    var drives = await _mGetConnectedDrivesQuery.Get();
                    if (!TryUpdateUploadsInPlace(drives))
                    {
                        await InitData();
                    }
                }
                catch (Exception e)
                {
                    _mLogger.Warn(e);
                }
            });
        }

        private void StartTimeTextTimer()
        {
            if (_mUpdateTimeTimer != null)
            {
                return;
            }

            _mUpdateTimeTimer = new DispatcherTimer { Interval = TimeTextRefreshInterval };
            _mUpdateTimeTimer.Tick += OnUpdateTimeDispatcherTimerTick;
            _mUpdateTimeTimer.Start();
        }
    }
}
