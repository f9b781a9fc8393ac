/*
 * View model for an advanced view that lists the turbo devices found by discovery for one drive,
 * and lets the user connect to one or copy its host name. InitData is the core. It loads the
 * connected drives, picks the one matching DriveId, and reads its discovery details. It then
 * builds a device entry per discovered domain, groups and sorts the entries, and replaces
 * TurboDevices only when the result differs. Reloads come from a 15-second timer, from network
 * availability changes, and from pipe events reporting that discovery finished for this drive.
 * RefreshCommand restarts discovery and waits for that event. Atomic flags stop overlapping
 * reloads, connects and confirmation boxes. OnClosed detaches every event source and stops the
 * timer.
 */
using Common;
using WelraVik.application.WidgetMessageBox;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Properties;
using WelraVik.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace WelraVik.application.AdvancedView.ViewModels
{
    internal class UCTurboAdvancedViewVM : ObservableObject
    {
        /// <summary>
        /// When the stored value under this key is true, OnConnect connects without the
        /// confirmation box; it is written as true only when the user confirms and ticks the
        /// do-not-show-again option.
        /// </summary>
        private const string DontConnectWarningKey = "TurboAdvancedView.DontShowConnectWarning";

        private string _mDeviceName;
        private string _mStatus;
        private string _mStatusToolTip;
        private bool _mIsStatusError;
        private bool _mShowRefreshing;
        private bool _mShowNoNetworkConnection;
        /// <summary>
        /// Not started in the constructor; InitData stops it while loading and starts it again in
        /// its finally block unless the view has been closed.
        /// </summary>
        private readonly DispatcherTimer _mUpdateTimer;
        /// <summary>
        /// Name of the device chosen in OnConnect; ConnectToTurboDevice reads it to find the
        /// matching entry in TurboDevices.
        /// </summary>
        private string _mConnectDevice;
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly IWidgetMessageFacade _mWidgetMessageFacade;

        /// <summary>
        /// Claimed at the start of InitData; when FalseToTrue returns false, a concurrent reload
        /// returns at once.
        /// </summary>
        private readonly AtomicBoolean _mIsUpdating = new AtomicBoolean(false);
        /// <summary>
        /// Guards ConnectToTurboDevice so that a second connect cannot start while one command is
        /// still awaited.
        /// </summary>
        private readonly AtomicBoolean _mIsConnecting = new AtomicBoolean(false);
        /// <summary>
        /// Guards OnConnect for the whole time the confirmation box is open, so repeated Connect
        /// clicks do not stack boxes.
        /// </summary>
        private readonly AtomicBoolean _mIsOnConnect = new AtomicBoolean(false);
        /// <summary>
        /// Set once by OnClosed; after that, InitData no longer restarts the timer.
        /// </summary>
        private readonly AtomicBoolean _mClosed = new AtomicBoolean(false);

        /// <summary>
        /// Each bindable property here stores its value and raises PropertyChanged on every set,
        /// even when the value is unchanged.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return _mDeviceName;
            }
            set
            {
                _mDeviceName = value;
                OnPropertyChanged(nameof(DeviceName));
            }
        }

        public string Status
        {
            get
            {
                return _mStatus;
            }
            set
            {
                _mStatus = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public string StatusToolTip
        {
            get
            {
                return _mStatusToolTip;
            }
            set
            {
                _mStatusToolTip = value;
                OnPropertyChanged(nameof(StatusToolTip));
            }
        }

        public bool IsStatusError
        {
            get
            {
                return _mIsStatusError;
            }
            set
            {
                _mIsStatusError = value;
                OnPropertyChanged(nameof(IsStatusError));
            }
        }

        public bool ShowRefreshing
        {
            get
            {
                return _mShowRefreshing;
            }
            set
            {
                _mShowRefreshing = value;
                OnPropertyChanged(nameof(ShowRefreshing));
            }
        }

        public bool ShowNoNetworkConnection
        {
            get
            {
                return _mShowNoNetworkConnection;
            }
            set
            {
                _mShowNoNetworkConnection = value;
                OnPropertyChanged(nameof(ShowNoNetworkConnection));
            }
        }

        /// <summary>
        /// Refresh is offered only in Online and OnlineForced mode; the value is re-read when a
        /// WidgetStatusState message arrives.
        /// </summary>
        public bool IsRefreshAvailable => App.TheApp.AppMode == AppModeEnum.Online || App.TheApp.AppMode == AppModeEnum.OnlineForced;

        /// <summary>
        /// Written by InitData; OnSetTurboDiscoveryEvent compares against it, and the refresh and
        /// connect commands build their Drive from it.
        /// </summary>
        public string DriveId { get; set; }

        public ObservableCollection<TurboDeviceVM> TurboDevices { get; } = new ObservableCollection<TurboDeviceVM>();

        /// <summary>
        /// Availability and discovery events are marshalled onto this dispatcher; while it is null,
        /// those events change nothing.
        /// </summary>
        public Dispatcher ViewDispatcher { get; set; }

        private ICommand _mRefreshCommand;

        /// <summary>
        /// Created on first access and always executable.
        /// </summary>
        public ICommand RefreshCommand => _mRefreshCommand ?? (_mRefreshCommand = new RelayCommand(o => true, ExecuteRefreshCommand));

        #region ###  Lifecycle Methods
        /// <summary>
        /// Subscribes to pipe discovery events, network availability and app messages. OnClosed
        /// removes these subscriptions.
        /// </summary>
        public UCTurboAdvancedViewVM(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery, IWidgetMessageFacade widgetMessageFacade)
        {
            PipeEventManager.SetTurboDiscoveryEvent += OnSetTurboDiscoveryEvent;

            _mUpdateTimer = new DispatcherTimer(DispatcherPriority.Normal)
            {
                Interval = TimeSpan.FromSeconds(15)
            };
            _mUpdateTimer.Tick += OnUpdateTimerTick;

            WELNOVELNetworkStatus.AvailabilityChanged += DoAvailabilityChanged;
            App.MessageMediator.MessageReceived += OnAppMessageReceived;

            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
            _mWidgetMessageFacade = widgetMessageFacade;
        }

        /// <summary>
        /// Lets collection also run the close logic; the _mClosed flag makes a second call do
        /// nothing.
        /// </summary>
        ~UCTurboAdvancedViewVM() => OnClosed();

        /// <summary>
        /// Setting ShowRefreshing pauses the timer reloads. The list is not reloaded here; that
        /// happens when the finished-discovery event for this drive arrives, which also clears
        /// ShowRefreshing and sends TurboRefreshed.
        /// </summary>
        private async void ExecuteRefreshCommand(Object obj)
        {
            App.SendAppMessage("AdvancedView.TurboRefreshing", null);
            ShowRefreshing = true;
            await WELNOVELCommands.RestartDiscovery(new Drive() { DriveId = DriveId });
        }

        /// <summary>
        /// Clears ShowRefreshing before reloading. If an availability change lands during a user
        /// refresh, the later discovery event therefore finds ShowRefreshing false and sends no
        /// TurboRefreshed message.
        /// </summary>
        private async void OnUpdateHandler()
        {
            ShowRefreshing = false;
            await InitData(DriveId);
        }

        private void OnUpdateTimerTick(object sender, EventArgs e)
        {
            // Skips the periodic reload while a user refresh is waiting for discovery to finish.
            if (!ShowRefreshing)
            {
                OnUpdateHandler();
            }
        }

        private void DoAvailabilityChanged(object sender, NetworkStatusChangedArgs e)
        {
            // Invoke runs OnUpdateHandler on the view thread; with no dispatcher set, the change
            // is dropped.
            ViewDispatcher?.Invoke(OnUpdateHandler);
        }

        private enum TurboDiscoveryStatus
        {
            None,
            Working,
            Finished,
            Stopped
        }

        /// <summary>
        /// Shape of the JSON payload inside the pipe event parameter, with keys driveID and status.
        /// </summary>
        private class TurboDiscoveryEventData
        {
            [JsonProperty("driveID")]
            public string DriveId { get; set; }

            [JsonProperty("status")]
            public TurboDiscoveryStatus Status { get; set; }
        }

        /// <summary>
        /// Only a payload with data, this view's DriveId and status Finished leads to a reload. For
        /// example, a Finished event for another drive, or a Working event for this one, returns
        /// without effect.
        /// </summary>
        private void OnSetTurboDiscoveryEvent(string parameters)
        {
            var data = JsonConvert.DeserializeObject<ECDEventParameter<TurboDiscoveryEventData>>(parameters);

            if (data?.Data == null)
            {
                return;
            }

            if (data.Data.DriveId != DriveId)
            {
                return;
            }

            if (data.Data.Status != TurboDiscoveryStatus.Finished)
            {
                return;
            }

            // The lambda is async, so Invoke returns when it reaches its first await; the rest
            // continues on the dispatcher after InitData completes.
            ViewDispatcher?.Invoke(async () =>
            {
                // New discovery finished. Update information and status bar icon state.
                await InitData(DriveId);

                // TurboRefreshed is sent only when this reload ends a refresh the user started
                // through RefreshCommand.
                if (ShowRefreshing)
                {
                    App.SendAppMessage("AdvancedView.TurboRefreshed", null);
                    ShowRefreshing = false;
                }

                App.SendAppMessage("UpdateWidgetTabState", null);
            });
        }

        private void OnAppMessageReceived(string message)
        {
            // The message payload is discarded; only the name is checked.
            var messageName = App.CrackAppMessage(message, out _);

            if (messageName == "WidgetStatusState")
            {
                // IsRefreshAvailable is computed on each read, so raising the change makes
                // bindings read the current app mode again.
                OnPropertyChanged(nameof(IsRefreshAvailable));
            }
        }
        #endregion

        #region ###  Commands
        /// <summary>
        /// Starts a connect to the given device, either at once when the warning was turned off, or
        /// after the user confirms the box. A declined box does nothing. The flag is cleared in
        /// finally, so an exception does not leave Connect blocked.
        /// </summary>
        private async void OnConnect(TurboDeviceVM device)
        {
            if (!_mIsOnConnect.FalseToTrue())
                return;

            try
            {
                _mConnectDevice = device.DeviceName;

                // GetValue returns an object that is cast to bool; the default false means the box
                // is shown until the user opts out.
                if ((bool)SettingsHelper.GetValue(DontConnectWarningKey, false))
                {
                    ConnectToTurboDevice();
                }
                else
                {
                    var turboResult = await _mWidgetMessageFacade.ShowMessageBox<WidgetMessageBox.ViewModels.TurboAdvanced.ConnectWidgetMessageBoxViewModel, WidgetMessageBox.Results.TurboConnectResult>(new WidgetMessageBox.ViewModels.TurboAdvanced.ConnectWidgetMessageBoxViewModel());

                    // DoNotShowMessageAgain is stored only together with a confirmation, never
                    // when the box is declined.
                    if (turboResult.WidgetMessageResult)
                    {
                        if (turboResult.DoNotShowMessageAgain)
                        {
                            SettingsHelper.SetValue(DontConnectWarningKey, true);
                        }

                        ConnectToTurboDevice();
                    }
                }
            }
            finally
            {
                _mIsOnConnect.Value = false;
            }
        }

        /// <summary>
        /// Used only for logging. It reads the title of the window holding the clipboard open, up
        /// to 500 characters, into a buffer with one spare slot.
        /// </summary>
        private static string GetOpenClipboardWindowText()
        {
            var handle = Win32Calls.GetOpenClipboardWindow();
            var sb = new StringBuilder(501);
            Win32Calls.GetWindowText(handle.ToInt32(), sb, 500);
            return sb.ToString();
        }

        /// <summary>
        /// Makes up to three attempts to put text on the clipboard. Each attempt closes the
        /// clipboard, clears it and sets the text with copy true, which keeps the data after the
        /// application exits. A failure is logged and retried. This blocks the calling thread:
        /// three attempts that each fail at SetDataObject sleep 300 ms apiece, about 900 ms in
        /// total, before returning false.
        /// </summary>
        private static bool TrySetClipboardText(string text)
        {
            int count = 3;
            do
            {
                try
                {
                    Win32Calls.CloseClipboard(); // Close incase its in use
                    Thread.Sleep(100);

                    Clipboard.Clear(); // Flush the clipboard
                    Thread.Sleep(100);
                    Clipboard.SetDataObject(text, true);

                    return true;
                }
                catch (Exception ex)
                {
                    // Unknown exception. We log it and retry attempt.
                    // Log information about what windows keep the clipboard open.
                    LogHelper.GetLogger("TurboAdvancedViewVM").Warn($"{LogHelper.GetMethodName()}\n{ex}\n\nThe problem:\n{GetOpenClipboardWindowText()}");
                }

                count--;
                Thread.Sleep(100);
            }
            while (count > 0);

            return false;
        }

        /// <summary>
        /// Handles commands raised by device entries. Unknown command names are ignored. The copy
        /// message appears only for a non-empty host name that was placed on the clipboard.
        /// </summary>
        private void OnExecuteTurboDeviceCommand(string command, TurboDeviceVM device)
        {
            switch (command)
            {
                case "Connect":
                    OnConnect(device);
                    return;

                case "CopyHostName":
                    if (!String.IsNullOrEmpty(device.HostName)
                        && TrySetClipboardText(device.HostName))
                    {
                        AdvancedViewMessages.ShowWidgetActionMessage(Resources.TurboAdvancedViewHostnameCopied_Text);
                    }
                    return;
            }
        }
        #endregion

        #region ###  Update data methods
        /// <summary>
        /// The Connected flag takes priority over health. Unknown health and any value not listed
        /// map to NotAvailable.
        /// </summary>
        private TurboConnectStatus GetTurboConnectStatus(TurboDiscoveryDetail discoveryDetails)
        {
            if (discoveryDetails.Connected)
                return TurboConnectStatus.Connected;

            switch (discoveryDetails.Health)
            {
                case TurboDeviceStatus.Unknown:
                    return TurboConnectStatus.NotAvailable;

                case TurboDeviceStatus.Healthy:
                    return TurboConnectStatus.Available;

                case TurboDeviceStatus.Unhealthy:
                    return TurboConnectStatus.Unhealthy;

                case TurboDeviceStatus.Unreachable:
                    return TurboConnectStatus.Unreachable;

                case TurboDeviceStatus.Offline:
                    return TurboConnectStatus.Offline;

                case TurboDeviceStatus.TurboVersionNotSupported:
                    return TurboConnectStatus.NotSupported;

                default:
                    return TurboConnectStatus.NotAvailable;
            }
        }

        /// <summary>
        /// A missing metric yields TimeSpan.MaxValue, so such devices sort last within their group.
        /// Otherwise the ping average is read as milliseconds; for example, 42 becomes 42 ms.
        /// </summary>
        private TimeSpan GetLatencyForDevice(TurboDiscoveryDetail discoveryDetails)
        {
            if (discoveryDetails.LatencyMetric == null)
            {
                return TimeSpan.MaxValue;
            }

            var average = (double)discoveryDetails.LatencyMetric.pingAverageTime;

            return TimeSpan.FromMilliseconds(average);
        }

        private void AddRangeToTurboDevices(List<TurboDeviceVM> list)
        {
            foreach (TurboDeviceVM element in list)
            {
                TurboDevices.Add(element);
            }
        }
        
        /// <summary>
        /// Order-sensitive comparison using TurboDeviceVM.Equals at each index. The same devices in
        /// a different order count as a change.
        /// </summary>
        private bool ListsAreEqual(List<TurboDeviceVM> currentList, List<TurboDeviceVM> newList)
        {
            if (currentList.Count != newList.Count)
                return false;

            return !currentList.Where((t, i) => !t.Equals(newList[i])).Any();
        }

        /// <summary>
        /// Acts on the device named in _mConnectDevice. Device names must be unique in
        /// TurboDevices, because SingleOrDefault throws when two entries match.
        /// </summary>
        private async void ConnectToTurboDevice()
        {
            if (!_mIsConnecting.FalseToTrue())
                return;

            try
            {
                TurboDeviceVM connectDevice = TurboDevices.SingleOrDefault(s => s.DeviceName == _mConnectDevice);

                if (connectDevice == null)
                    return;

                connectDevice.ConnectStatus = TurboConnectStatus.Connecting;

                Drive curDrive = new Drive()
                { 
                    DriveId = DriveId
                };

                bool succeeded;

                // For an entry with IsCloudDevice set, DisconnectTurboDevice is sent for the drive
                // instead of ConnectTurboDevice with the device name.
                if (connectDevice.IsCloudDevice)
                {
                    succeeded = await WELNOVELCommands.DisconnectTurboDevice(curDrive);
                }
                else
                {
                    succeeded = await WELNOVELCommands.ConnectTurboDevice(curDrive, connectDevice.DeviceName);
                }

                // On success, the loop demotes only the first entry found as Connected to
                // Available, then marks the chosen entry Connected.
                if (succeeded)
                {
                    foreach (TurboDeviceVM item in TurboDevices)
                    {
                        if (item.ConnectStatus == TurboConnectStatus.Connected)
                        {
                            item.ConnectStatus = TurboConnectStatus.Available;
                            break;
                        }
                    }
                    connectDevice.ConnectStatus = TurboConnectStatus.Connected;
                }
                else
                {
                    connectDevice.ConnectStatus = TurboConnectStatus.ConnectFailed;
                    AdvancedViewMessages.ShowWidgetErrorMessage(Resources.TurboAdvancedViewUnableToConnect_Text);
                    // A failed connect also restarts discovery, so the list is rebuilt from fresh
                    // details.
                    RefreshCommand.Execute(null);
                }
            }
            finally
            {
                // Runs even on the early return for a missing device, so listeners are notified in
                // every case.
                App.SendAppMessage("AdvancedView.ConnectedDeviceChanged", null);
                App.SendAppMessage("UpdateWidgetTabState", null);

                _mIsConnecting.Value = false;
            }
        }

        /// <summary>
        /// Reloads the device list for driveId. Returns early when a reload is already running,
        /// when the drive is not among the connected drives, or when discovery returns no details.
        /// In the last case, the status is set to an error and the list is cleared.
        /// </summary>
        public virtual async Task InitData(string driveId)
        {
            // Prevent multiple updates
            if (!_mIsUpdating.FalseToTrue())
                return;

            try
            {
                // Stopped so that no tick fires during the awaits; the finally block restarts it.
                _mUpdateTimer.Stop();

                // Snapshot taken before any await, and used at the end to decide whether the
                // collection must be rebuilt.
                List<TurboDeviceVM> currentList = TurboDevices.ToList();

                IsStatusError = false;
                DriveId = driveId;

                IReadOnlyCollection<Drive> driveList = await _mGetConnectedDrivesWELNOVELQuery.Get();

                Drive curDrive = UCUtils.GetDriveFromListById(driveList, DriveId);

                // Leaves the previous status and list in place; the finally block still releases
                // the flag and restarts the timer.
                if (curDrive == null)
                    return;

                DeviceName = curDrive.Label ?? "";

                TurboDiscoveryDetails discoveryDetails = await WELNOVELCommands.GetDiscoveryDetails(curDrive);

                if (discoveryDetails.Details == null || discoveryDetails.Details.Count == 0)
                {
                    Status = Resources.TurboAdvancedViewFailedToRefreshStatus_Text;
                    StatusToolTip = string.Empty;
                    IsStatusError = true;

                    TurboDevices.Clear();
                    return;
                }

                // Converted to local time so it matches DateTime.Now in the elapsed-time text.
                DateTime lastTime = discoveryDetails.LastTime.ToLocalTime();

                Status = string.Format(Resources.TurboAdvancedViewUpdatedStatusFormat_Text, FriendlyTimeSpan.GetFriendlyTimeSpan(DateTime.Now, lastTime));
                StatusToolTip = ECExtensions.ToDateTimeToolTipString(lastTime);

                var connected = new List<TurboDeviceVM>();
                var available = new List<TurboDeviceVM>();
                var offline = new List<TurboDeviceVM>();
                var unhealthy = new List<TurboDeviceVM>();
                var notAvailable = new List<TurboDeviceVM>();
                var notSupported = new List<TurboDeviceVM>();

                foreach (var keyValue in discoveryDetails.Details)
                {
                    var deviceDetail = keyValue.Value;
                    var deviceDomain = keyValue.Key;
                    // Entries whose domain key differs from the drive's own Domain are flagged
                    // IsTurboDevice; the entry for the drive's own domain is not.
                    bool isTurboDevice = curDrive.Domain != deviceDomain;
                    var connectStatus = GetTurboConnectStatus(deviceDetail);
                    var device = new TurboDeviceVM
                    {
                        IsTurboDevice = isTurboDevice,
                        DeviceName = deviceDomain,
                        HostName = deviceDetail.Hostname ?? string.Empty,
                        ConnectStatus = connectStatus,
                        Latency = GetLatencyForDevice(deviceDetail)
                    };

                    // Each new entry routes its Connect and CopyHostName commands back to this
                    // view model.
                    device.ExecuteTurboDeviceCommand += OnExecuteTurboDeviceCommand;

                    // GetTurboConnectStatus returns only the seven statuses handled here, so every
                    // device lands in a group; Unreachable shares the notAvailable group.
                    switch (device.ConnectStatus)
                    {
                        case TurboConnectStatus.Connected:
                            connected.Add(device);
                            break;

                        case TurboConnectStatus.Available:
                            available.Add(device);
                            break;

                        case TurboConnectStatus.Unhealthy:
                            unhealthy.Add(device);
                            break;

                        case TurboConnectStatus.Offline:
                            offline.Add(device);
                            break;

                        case TurboConnectStatus.NotSupported:
                            notSupported.Add(device);
                            break;

                        case TurboConnectStatus.NotAvailable:
                        case TurboConnectStatus.Unreachable:
                            notAvailable.Add(device);
                            break;
                    }
                }
                // Sort device groups by latency
                available.Sort((a, b) => TimeSpan.Compare(a.Latency, b.Latency));
                offline.Sort((a, b) => TimeSpan.Compare(a.Latency, b.Latency));
                unhealthy.Sort((a, b) => TimeSpan.Compare(a.Latency, b.Latency));
                notAvailable.Sort((a, b) => TimeSpan.Compare(a.Latency, b.Latency));
                
                // Final order: connected, available, offline, unhealthy, not available or
                // unreachable, and not supported. For example, a healthy device at 30 ms lists
                // before an offline device at 5 ms.
                var sortedList = new List<TurboDeviceVM>();
                sortedList.AddRange(connected);
                sortedList.AddRange(available);
                sortedList.AddRange(offline);
                sortedList.AddRange(unhealthy);
                sortedList.AddRange(notAvailable);
                sortedList.AddRange(notSupported);

                // An unchanged reload leaves the bound collection untouched instead of clearing
                // and re-adding every item.
                if (!ListsAreEqual(currentList, sortedList))
                {
                    TurboDevices.Clear();
                    AddRangeToTurboDevices(sortedList);
                }
            }
            finally
            {
                _mIsUpdating.Value = false;
                // Once OnClosed has run, the timer stays stopped even if a reload was still in
                // progress.
                if (!_mClosed.Value)
                {
                    _mUpdateTimer.Start();
                }
            }
        }
        #endregion

        #region ### General methods
        /// <summary>
        /// Only the first call does the work, since _mClosed flips once. It removes the three
        /// subscriptions made in the constructor and stops the timer.
        /// </summary>
        public void OnClosed()
        {
            if (_mClosed.FalseToTrue())
            {
                PipeEventManager.SetTurboDiscoveryEvent -= OnSetTurboDiscoveryEvent;

                WELNOVELNetworkStatus.AvailabilityChanged -= DoAvailabilityChanged;
                App.MessageMediator.MessageReceived -= OnAppMessageReceived;
                _mUpdateTimer.Stop();
            }
        }
        #endregion


        #region ###  For unit tests and Design Data.
        /// <summary>
        /// Calls to this method are compiled only when one of these symbols is defined; in other
        /// builds the calls are removed.
        /// </summary>
        [Conditional("DEBUG")]
        [Conditional("CYSAVIK_TARGET_QA")]
        [Conditional("CYSAVIK_TARGET_STAGING")]
        public void InitDesignData()
        {
            // Fills the view with fixed sample entries covering several statuses. lastTime equals
            // Now, so the status shows no elapsed time.
            TurboDevices.Clear();

            DeviceName = "Drivename";

            DateTime lastTime = DateTime.Now;

            Status = string.Format(Resources.TurboAdvancedViewUpdatedStatusFormat_Text, FriendlyTimeSpan.GetFriendlyTimeSpan(DateTime.Now, lastTime));
            IsStatusError = false;
            ShowRefreshing = false;

            TurboDevices.Add(new TurboDeviceVM
            {
                IsTurboDevice = true,
                DeviceName = "Acmecorp",
                HostName = "tenant1.example",
                ConnectStatus = TurboConnectStatus.Connected,
                Latency = TimeSpan.FromMilliseconds(25)
            });
            TurboDevices.Add(new TurboDeviceVM
            {
                IsTurboDevice = true,
                DeviceName = "Acme EMEA",
                HostName = "tenant2.example",
                ConnectStatus = TurboConnectStatus.Available,
                Latency = TimeSpan.FromMilliseconds(35)
            });
            TurboDevices.Add(new TurboDeviceVM
            {
                IsTurboDevice = true,
                DeviceName = "Acme EMEA 1",
                HostName = "tenant2.example",
                ConnectStatus = TurboConnectStatus.Available,
                Latency = TimeSpan.FromMilliseconds(35)
            });
            TurboDevices.Add(new TurboDeviceVM
            {
                IsTurboDevice = false,
                DeviceName = "Cloud Connection",
                HostName = "tenant2.example",
                ConnectStatus = TurboConnectStatus.Available,
                Latency = TimeSpan.FromMilliseconds(120)
            });
            TurboDevices.Add(new TurboDeviceVM
            {
                IsTurboDevice = true,
                DeviceName = "Acme EMEA 2",
                HostName = "tenant2.example",
                ConnectStatus = TurboConnectStatus.Unreachable,
                Latency = TimeSpan.MaxValue
            });
            TurboDevices.Add(new TurboDeviceVM
            {
                IsTurboDevice = true,
                DeviceName = "Acme EMEA 3",
                HostName = "tenant2.example",
                ConnectStatus = TurboConnectStatus.Unhealthy,
                Latency = TimeSpan.MaxValue
            });
            TurboDevices.Add(new TurboDeviceVM
            {
                IsTurboDevice = true,
                DeviceName = "TRB 1",
                HostName = "turbo1.example",
                ConnectStatus = TurboConnectStatus.NotSupported,
                Latency = TimeSpan.MaxValue
            });
        }
        #endregion
    }
}
