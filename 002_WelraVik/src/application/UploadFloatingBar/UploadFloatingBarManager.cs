/*
 * Shows and hides a floating upload-progress window on the WPF dispatcher in response to
 * transfer-progress, sync, network, app-mode and preference events. Each progress notification
 * runs UpdateFloatingBar. That method sums the upload entries, feeds byte deltas into a smoothed
 * speed, writes the figures to the view model, and then either starts a 5-second show timer or
 * hides the window when nothing is left. A sync-finished event, loss of network or an offline app
 * mode resets every counter through ResetAndHide. Dismiss and minimise choices last for a session,
 * which restarts after 30 seconds without uploads, and the bar can appear only after a saved
 * preference has turned it on.
 */
using System;
using System.Linq;
using NLog;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using WelraVik.View.UploadFloatingBar;
using Newtonsoft.Json;

namespace WelraVik.application.UploadFloatingBar
{
    // Exponential moving average (EMA) is used to keep the displayed speed readable.
    // alpha = 1 − e^(−dt / τ), with τ = SpeedEmaTimeConstantSeconds.
    // Set τ to 0 to collapse the EMA back to raw speed.
    internal class UploadFloatingBarManager
    {
        /// <summary>
        /// Binary megabyte (1,048,576 bytes), used for every MB figure in the speed and in the log
        /// output.
        /// </summary>
        private const double BytesPerMb = 1024.0 * 1024;
        /// <summary>
        /// This is τ from the class comment. With samples 1 s apart, alpha = 1 − e^(−1/15) ≈ 0.064,
        /// so each reading moves the shown speed about 6% of the way toward the raw rate.
        /// </summary>
        private const double SpeedEmaTimeConstantSeconds = 15.0;
        /// <summary>
        /// Delay between the first qualifying update and the window appearing; updates that arrive
        /// during the wait do not push it back.
        /// </summary>
        private const int ShowDelaySeconds = 5;
        /// <summary>
        /// Idle gap, in seconds, between uploads after which the dismiss and minimise choices are
        /// forgotten.
        /// </summary>
        private const int NewSessionThresholdSeconds = 30;

        private readonly Logger _mLogger = LogHelper.GetLogger("UploadFloatingBarManager");
        private readonly UploadFloatingBarWindow _mWindow;
        private readonly UploadFloatingBarViewModel _mViewModel;

        /// <summary>
        /// Previous sum of TransferredBytes. Only increases over this value are counted, because
        /// finished files dropping off the list make the sum fall.
        /// </summary>
        private long _mLastTransferredBytes;
        /// <summary>
        /// Monotonic byte counter used for the speed. For example, sums of 10, 12, 3 and 5 MB add
        /// 10, 2, 0 and 2, giving 14 MB; only ResetAndHide clears it.
        /// </summary>
        private long _mAccumulatedTransferred;
        /// <summary>
        /// DateTime.MinValue means no speed sample has been taken, so ComputeSpeedMbps seeds a
        /// baseline instead of measuring.
        /// </summary>
        private DateTime _mLastSpeedSampleTime = DateTime.MinValue;
        /// <summary>
        /// Last time any upload was listed. MinValue means none yet, so the first upload never
        /// counts as a new session.
        /// </summary>
        private DateTime _mLastUploadActivityTime = DateTime.MinValue;
        private long _mAccumulatedBytesAtLastSample;
        private double _mSpeedEma;
        private DateTime _mSessionStartTime;
        /// <summary>
        /// Non-null exactly while a delayed show is pending, which is how
        /// StartShowDelayTimerIfNeeded avoids restarting the timer.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _mShowDelayTimer;
        /// <summary>
        /// Starts false and is changed only by OnPreferencesSaved, so the delayed show stays
        /// blocked until preferences are saved with the option on.
        /// </summary>
        private bool _mShowUploadStatusFloatingBar;
        private bool _mDismissedForSession;
        private bool _mMinimizedForSession;

        /// <summary>
        /// The window is created before its UserClosedBar and StateChanged events are subscribed
        /// to.
        /// </summary>
        public UploadFloatingBarManager(ApplicationLevelUI.IApplicationLevelUIFacade facade)
        {
            _mViewModel = new UploadFloatingBarViewModel();
            _mWindow = new UploadFloatingBarWindow(_mViewModel, facade);

            PipeEventManager.SyncProgressEvent += OnSyncProgress;
            TransferProgressManager.TransferProgressDataEvent += OnTransferProgressData;
            App.PreferencesSaved += OnPreferencesSaved;
            _mWindow.UserClosedBar += OnUserClosedBar;
            _mWindow.StateChanged += OnWindowStateChanged;
            WELNOVELNetworkStatus.AvailabilityChanged += OnNetworkAvailabilityChanged;
            App.AppModeChangedEvent += OnAppModeChanged;
        }

        /// <summary>
        /// True when either the app mode reports offline or the network status is unavailable;
        /// either one alone suppresses showing and triggers a reset.
        /// </summary>
        private static bool IsOffline => App.TheApp.AppMode.isOffline() || !WELNOVELNetworkStatus.IsAvailable;

        private void OnNetworkAvailabilityChanged(object sender, NetworkStatusChangedArgs e)
        {
            HideIfOffline();
        }

        private void OnAppModeChanged(AppModeEnum mode)
        {
            HideIfOffline();
        }

        /// <summary>
        /// Invoke blocks until ResetAndHide has run on the UI thread. If there is no current
        /// Application or dispatcher, the null-conditionals skip the reset.
        /// </summary>
        private void HideIfOffline()
        {
            if (!IsOffline)
                return;

            System.Windows.Application.Current?.Dispatcher?.Invoke(ResetAndHide);
        }

        /// <summary>
        /// Only a visible window's state is remembered, and ShowFloatingBar replays it the next
        /// time the bar appears in the same session.
        /// </summary>
        private void OnWindowStateChanged(object sender, EventArgs e)
        {
            if (!_mWindow.IsVisible)
                return;
            _mMinimizedForSession = _mWindow.WindowState == System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// Blocks showing until a 30-second idle gap starts a new session or the preference is
        /// switched off, and drops any pending delayed show.
        /// </summary>
        private void OnUserClosedBar(object sender, EventArgs e)
        {
            _mDismissedForSession = true;
            CancelShowDelayTimer();
        }

        private void OnSyncProgress(string parameters)
        {
            // Only an explicit false payload resets the bar; a null model or null Data also
            // returns early.
            var syncModel = JsonConvert.DeserializeObject<ECDEventParameter<bool>>(parameters);
            if (syncModel?.Data != false)
                return; // sync still running — let OnTransferProgressData drive the bar

            System.Windows.Application.Current?.Dispatcher?.Invoke(ResetAndHide);
        }

        private void OnTransferProgressData()
        {
            // Runs synchronously on the UI thread with showImmediately left false, so a new bar
            // waits for the delay timer.
            System.Windows.Application.Current?.Dispatcher?.Invoke(() => UpdateFloatingBar());
        }

        private void UpdateFloatingBar(bool showImmediately = false)
        {
            // Entries flagged as downloads are excluded, so every count and size below covers
            // uploads only.
            var uploads = TransferProgressManager.GetUploadProgressUpdateList()
                .Where(x => !x.IsDownload)
                .ToList();

            var itemCount = uploads.Count;
            var totalTransferred = uploads.Sum(x => x.TransferredBytes);
            var totalSize = uploads.Sum(x => x.FileSize);
            // Clamped at zero in case the transferred total exceeds the reported size.
            var remainingBytes = Math.Max(0L, totalSize - totalTransferred);
            // For example, 30 MB transferred of 120 MB gives 25.0; a total size of 0 gives 0
            // instead of dividing by zero.
            var progressPercent = totalSize > 0 ? 100.0 * totalTransferred / totalSize : 0.0;

            // Start a new session if there has been 30s+ of inactivity since last upload
            if (itemCount > 0 && _mLastUploadActivityTime != DateTime.MinValue)
            {
                // Measured from the previous update that had items, because the line below
                // refreshes the activity time only when items exist. For example, items at t = 0 s
                // and again at t = 45 s give 45 ≥ 30, which clears both session flags.
                var gap = (DateTime.Now - _mLastUploadActivityTime).TotalSeconds;
                if (gap >= NewSessionThresholdSeconds)
                {
                    _mDismissedForSession = false;
                    _mMinimizedForSession = false;
                }
            }
            if (itemCount > 0)
                _mLastUploadActivityTime = DateTime.Now;

            // A negative delta (items leaving the list) is ignored but still becomes the new
            // baseline, so the next rise counts from the lower sum.
            var delta = totalTransferred - _mLastTransferredBytes;
            if (delta > 0)
                _mAccumulatedTransferred += delta;
            _mLastTransferredBytes = totalTransferred;

            // The speed is computed on every update, even while the bar is hidden, so the average
            // already has history when the bar appears.
            var speedMbps = ComputeSpeedMbps(_mAccumulatedTransferred, remainingBytes);

            _mViewModel.ItemCount = itemCount;
            _mViewModel.RemainingBytes = remainingBytes;
            _mViewModel.SpeedMbps = speedMbps;
            _mViewModel.ProgressPercent = progressPercent;

            // Showing needs items, a hidden window, no dismissal this session and an online state.
            // When items are present but the app is offline or the window is already visible, this
            // method changes nothing about the window.
            if (itemCount > 0 && !_mWindow.IsVisible && !_mDismissedForSession && !IsOffline)
            {
                if (showImmediately)
                {
                    CancelShowDelayTimer();
                    ShowFloatingBar();
                }
                else
                {
                    StartShowDelayTimerIfNeeded();
                }
            }
            else if (itemCount == 0)
            {
                CancelShowDelayTimer();
                if (_mWindow.IsVisible)
                    _mWindow.Hide();
            }
        }

        private void StartShowDelayTimerIfNeeded()
        {
            // Repeated updates during the wait leave the running timer alone, so the bar appears 5
            // s after the first qualifying update.
            if (_mShowDelayTimer != null)
                return;

            _mShowDelayTimer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(ShowDelaySeconds)
            };
            _mShowDelayTimer.Tick += OnShowDelayTimerTick;
            _mShowDelayTimer.Start();
        }

        private void CancelShowDelayTimer()
        {
            if (_mShowDelayTimer == null)
                return;
            _mShowDelayTimer.Stop();
            _mShowDelayTimer = null;
        }

        private void OnShowDelayTimerTick(object sender, EventArgs e)
        {
            // Cancelled first so the DispatcherTimer fires only once instead of every 5 s. The
            // preference is read at fire time; dismissal, an empty list and ResetAndHide all
            // cancel the timer before it can fire.
            CancelShowDelayTimer();
            if (!_mShowUploadStatusFloatingBar)
                return;
            ShowFloatingBar();
        }

        private void ShowFloatingBar()
        {
            // The window is shown before its state is set, so OnWindowStateChanged sees a visible
            // window and records the restored state.
            _mWindow.Show();
            _mWindow.WindowState = _mMinimizedForSession
                ? System.Windows.WindowState.Minimized
                : System.Windows.WindowState.Normal;
        }

        private void OnPreferencesSaved(IPC.Models.Preferences preferences)
        {
            System.Windows.Application.Current?.Dispatcher?.Invoke(() =>
            {
                // previousValue separates an off-to-on change, which shows the bar immediately,
                // from an on-to-on save, which goes through the normal delay.
                var previousValue = _mShowUploadStatusFloatingBar;
                _mShowUploadStatusFloatingBar = preferences.ShowUploadStatusFloatingBar;
                if (!_mShowUploadStatusFloatingBar)
                {
                    // Switching the option off clears the session flags, so turning it back on
                    // starts a fresh session.
                    _mDismissedForSession = false;
                    _mMinimizedForSession = false;
                    CancelShowDelayTimer();
                    if (_mWindow.IsVisible)
                        _mWindow.Hide();
                    return;
                }

                // Preference just turned on — show the bar without waiting for the delay.
                UpdateFloatingBar(showImmediately: !previousValue);
            });
        }

        private void ResetAndHide()
        {
            // Zeroing the baseline makes the next sum count in full, and clearing the sample time
            // makes ComputeSpeedMbps reseed and return 0 on its next call. The session flags and
            // the last activity time are kept.
            _mLastTransferredBytes = 0;
            _mAccumulatedTransferred = 0;
            _mLastSpeedSampleTime = DateTime.MinValue;
            _mAccumulatedBytesAtLastSample = 0;
            _mSpeedEma = 0.0;

            _mViewModel.ItemCount = 0;
            _mViewModel.RemainingBytes = 0;
            _mViewModel.SpeedMbps = 0.0;
            _mViewModel.ProgressPercent = 0.0;

            CancelShowDelayTimer();
            if (_mWindow.IsVisible)
                _mWindow.Hide();
        }

        private double ComputeSpeedMbps(long accumulatedBytes, long remainingBytes)
        {
            var now = DateTime.Now;
            // The first call after construction or a reset records a baseline and reports 0,
            // because there is no interval to measure yet.
            if (_mLastSpeedSampleTime == DateTime.MinValue)
            {
                _mSessionStartTime = now;
                _mLastSpeedSampleTime = now;
                _mAccumulatedBytesAtLastSample = accumulatedBytes;
                return 0.0;
            }

            var dt = (now - _mLastSpeedSampleTime).TotalSeconds;
            var deltaBytes = accumulatedBytes - _mAccumulatedBytesAtLastSample;
            // No new bytes since the last sample: skip the EMA update so the last value stays visible.
            if (dt <= 0 || deltaBytes <= 0)
                return _mSpeedEma;

            // The sample time advances only when bytes have arrived, so after a stall the next dt
            // spans the whole stall and the raw rate is averaged over it.
            _mLastSpeedSampleTime = now;
            _mAccumulatedBytesAtLastSample = accumulatedBytes;

            // For example, 4 MB over dt = 2 s gives a raw rate of 2 MB/s and alpha = 1 − e^(−2/15)
            // ≈ 0.125, so starting from 0 the average becomes about 0.25 MB/s. Longer gaps push
            // alpha toward 1.
            var alpha = 1.0 - Math.Exp(-dt / SpeedEmaTimeConstantSeconds);
            var rawMbps = deltaBytes / dt / BytesPerMb;
            _mSpeedEma = alpha * rawMbps + (1.0 - alpha) * _mSpeedEma;

            var sessionSeconds = (now - _mSessionStartTime).TotalSeconds;
            _mLogger.Debug($"[FloatingBar] t={sessionSeconds:F1}s — " +
                           $"uploaded={accumulatedBytes / BytesPerMb:F1} MB, " +
                           $"remaining={remainingBytes / BytesPerMb:F1} MB, " +
                           $"dt={dt:F2}s, alpha={alpha:F3}, raw={rawMbps:F3} MB/s, ema={_mSpeedEma:F3} MB/s");

            return _mSpeedEma;
        }
    }
}
