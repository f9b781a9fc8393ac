/*
 * View model for choosing the drive and eviction threshold of the ABC cache and saving them.
 * Initialize loads the NTFS drive list and the stored configuration, then selects the matching
 * drive; RefreshAvailableDrivesAsync reloads the list and reselects by letter. Selecting a drive
 * rewrites the cache folder path and recomputes the insufficient-space warning and the help text.
 * The threshold is checked against an 8 GiB minimum on focus loss and again before
 * ValidateAndSaveConfiguration calls the save command, whose status HandleConfigurationResponse
 * maps to flags and drive updates. ShouldAllowSave is false while either the threshold error or
 * the space warning is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Common;
using WelraVik.IPC;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Properties;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.ABCCacheConfiguration
{
    public class ABCCacheConfigurationViewModelBase : ObservableObject
    {
        private string _mEvictionThreshold = "";
        private string _mCacheFolderPath = "";
        private string _mHelpTextForEvictionThreshold;
        /// <summary>
        /// Minimum eviction threshold in GiB: the lower bound for the typed threshold, the free
        /// space a drive needs before the insufficient-space warning clears, and the number
        /// formatted into the warning and error texts.
        /// </summary>
        private int _mMinEvictionThresholdGiB = 8;
        /// <summary>
        /// Starts true and is only overwritten when Initialize reads a stored configuration.
        /// </summary>
        private bool _mCachePathNotConfigured = true;

        private bool _mShouldShowInsufficientSpaceWarning;
        private bool _mIsEvictionThresholdError;
        
        public bool ShouldShowUpgradeInfo
        {
            get => _mShouldShowUpgradeInfo;
            set
            {
                _mShouldShowUpgradeInfo = value;
                OnPropertyChanged(nameof(ShouldShowUpgradeInfo));
            }
        }

        public bool CachePathNotConfigured
        {
            get => _mCachePathNotConfigured;
            set
            {
                _mCachePathNotConfigured = value;
                OnPropertyChanged(nameof(CachePathNotConfigured));
            }
        }

        public bool IsRefreshing
        {
            get => _mIsRefreshing;
            set
            {
                _mIsRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        /// <summary>
        /// These three texts insert the minimum threshold into resource format strings and are
        /// rebuilt on each read.
        /// </summary>
        public string MinimumEvictionThresholdErrorText
            => string.Format(Resources.ABCCacheMinimumThresholdError_Text, _mMinEvictionThresholdGiB);

        public string InsufficientSpaceWarningText =>
            string.Format(Resources.ABCCacheInsufficientSpaceError_Text, _mMinEvictionThresholdGiB);

        public string InsufficientDiskSpaceToolTipText =>
            string.Format(Resources.ABCCacheDriveHasInsufficientSpaceToolTip_Text, _mMinEvictionThresholdGiB);

        public string HelpTextForEvictionThreshold
        {
            get => _mHelpTextForEvictionThreshold;
            set
            {
                _mHelpTextForEvictionThreshold = value;
                OnPropertyChanged(nameof(HelpTextForEvictionThreshold));
            }
        }

        /// <summary>
        /// While Initialize runs, assigning the threshold leaves the helper-text flag alone, so
        /// only later assignments turn it on; nothing in this class turns it off again.
        /// </summary>
        public string EvictionThreshold
        {
            get => _mEvictionThreshold;
            set
            {
                _mEvictionThreshold = value;
                OnPropertyChanged(nameof(EvictionThreshold));

                if (!_mIsInitializing)
                {
                    _mShouldShowHelperTextForEvictionThreshold = true;
                    OnPropertyChanged(nameof(ShouldShowHelperTextForEvictionThreshold));
                }
            }
        }

        public string CacheFolderPath
        {
            get => _mCacheFolderPath;
            set
            {
                _mCacheFolderPath = value;
                OnPropertyChanged(nameof(CacheFolderPath));
            }
        }

        public bool ShouldShowInsufficientSpaceWarning
        {
            get => _mShouldShowInsufficientSpaceWarning;
            set
            {
                // Don't show generic warning if configuring existing cache
                if (_mConfigureExistingCache)
                {
                    // Forced to false without a change notification, so while configuring an
                    // existing cache ShouldAllowSave depends only on the threshold error.
                    _mShouldShowInsufficientSpaceWarning = false;
                    return;
                }

                _mShouldShowInsufficientSpaceWarning = value;
                OnPropertyChanged(nameof(ShouldShowInsufficientSpaceWarning));
                // ShouldAllowSave is derived from this flag, so it is notified alongside it.
                OnPropertiesChanged(nameof(ShouldAllowSave));
            }
        }

        public bool IsEvictionThresholdError
        {
            get => _mIsEvictionThresholdError;
            set
            {
                _mIsEvictionThresholdError = value;
                OnPropertyChanged(nameof(IsEvictionThresholdError));
                OnPropertiesChanged(nameof(ShouldAllowSave));
            }
        }

        /// <summary>
        /// Example: threshold "20" is valid, but the selected drive has 5 GiB free, so the warning
        /// is true and saving is disabled.
        /// </summary>
        public bool ShouldAllowSave => !_mIsEvictionThresholdError && !_mShouldShowInsufficientSpaceWarning;

        public ObservableCollection<DriveItemViewModel> AvailableDrives
        {
            get => _mAvailableDrives;
            set
            {
                _mAvailableDrives = value;
                OnPropertyChanged(nameof(AvailableDrives));
            }
        }

        public DriveItemViewModel SelectedDrive
        {
            get => _mSelectedDrive;
            set
            {
                _mSelectedDrive = value;
                // A null assignment stores null but leaves the path, warning and help text as they
                // were.
                if (value != null)
                {
                    // Keeps the folder part of the path and swaps only the first two characters,
                    // so "C:\Cache" on drive "D:" becomes "D:\Cache"; a shorter path becomes just
                    // the drive letter.
                    CacheFolderPath = $"{value.Letter}{(CacheFolderPath.Length >= 2 ? CacheFolderPath.Substring(2) : string.Empty)}";
                    // Example: 5 GiB free is below 8, so the warning shows; 8 GiB free clears it.
                    // Ignored when configuring an existing cache, as the warning setter keeps it
                    // false.
                    ShouldShowInsufficientSpaceWarning = value.AvailableSize < _mMinEvictionThresholdGiB;
                    // UpdateHelpText reads SelectedDrive, so it must run after the field is
                    // assigned above.
                    UpdateHelpText();
                }

                OnPropertyChanged(nameof(SelectedDrive));
            }
        }

        public bool ShouldShowHelperTextForEvictionThreshold => _mShouldShowHelperTextForEvictionThreshold;

        private ObservableCollection<DriveItemViewModel> _mAvailableDrives;
        private DriveItemViewModel _mSelectedDrive;
        private readonly IGetCacheConfigurationWELNOVELQuery _mGetCacheConfigurationQuery;
        private readonly IGetAvailableNTFSDrivesWithCacheInfoWELNOVELQuery _mGetAvailableNTFSDrivesQuery;
        private bool _mIsRefreshing;
        /// <summary>
        /// Set only during Initialize; it blocks re-entry into Initialize, blocks refreshes, and
        /// stops the EvictionThreshold setter from raising the helper-text flag.
        /// </summary>
        private bool _mIsInitializing;
        /// <summary>
        /// Always created here; unlike the two queries it cannot be passed in.
        /// </summary>
        private readonly ISaveCacheConfigurationCommand _mSaveCacheConfigurationCommand;
        private Logger _mLogger;
        private string _mUsername;
        /// <summary>
        /// Sent to the save command as updateExisting, shows the upgrade info, and keeps the
        /// insufficient-space warning off.
        /// </summary>
        private bool _mConfigureExistingCache;
        private string _mActualCysavikDomain;
        private bool _mShouldShowUpgradeInfo;
        private bool _mShouldShowHelperTextForEvictionThreshold;
        
        public ABCCacheConfigurationViewModelBase(
            string loggerName,
            string mUsername,
            string mActualCysavikDomain,
            bool mConfigureExistingCache = false,
            IGetCacheConfigurationWELNOVELQuery getCacheConfigurationQuery = null,
            IGetAvailableNTFSDrivesWithCacheInfoWELNOVELQuery getAvailableNTFSDrivesQuery = null)
        {
            _mSaveCacheConfigurationCommand = new SaveCacheConfigurationCommand();
            _mLogger = LogHelper.GetLogger(loggerName);
            
            _mUsername = mUsername;
            _mActualCysavikDomain = mActualCysavikDomain;
            // Null arguments fall back to the default query implementations.
            _mGetCacheConfigurationQuery = getCacheConfigurationQuery ?? new GetCacheConfigurationWELNOVELQuery();
            _mGetAvailableNTFSDrivesQuery = getAvailableNTFSDrivesQuery ?? new GetAvailableNTFSDrivesWithCacheInfoWELNOVELQuery();
            _mConfigureExistingCache = mConfigureExistingCache;
            
            // Upgrade info is shown exactly when an existing cache is being configured.
            ShouldShowUpgradeInfo = _mConfigureExistingCache;
        }

        /// <summary>
        /// Builds the drive list first and then applies the stored configuration, because matching
        /// the stored drive searches AvailableDrives.
        /// </summary>
        public async Task Initialize()
        {
            // A second call while the first is still awaiting returns at once.
            if (_mIsInitializing)
            {
                return;
            }

            // Held for the whole call and disposed when the method exits.
            using var _ = new WaitCursor();
            _mIsInitializing = true;

            try
            {
                var getDrivesResult = await _mGetAvailableNTFSDrivesQuery.Get();
                var driveItems = new List<DriveItemViewModel>();
                // A failed query yields an empty list rather than an error, so the dropdown is
                // simply empty.
                var drives = getDrivesResult.IsSuccess ? getDrivesResult.Value : new List<LocalDriveInfo>();
                foreach (var drive in drives)
                {
                    driveItems.Add(new DriveItemViewModel(drive.Letter, drive.Label, drive.AvailableGiB, drive.TotalGiB));
                }

                AvailableDrives = new ObservableCollection<DriveItemViewModel>(driveItems);

                var cacheConfigResult = await _mGetCacheConfigurationQuery.Get(_mUsername, _mActualCysavikDomain);
                var cacheConfig = cacheConfigResult.IsSuccess ? cacheConfigResult.Value : null;
                // With no stored configuration (a failed query or a null value), nothing is
                // selected and the threshold stays empty.
                if (cacheConfig != null)
                {
                    CachePathNotConfigured = !cacheConfig.CachePathConfigured;
                    // Expects CachePath to begin with a two-character drive prefix such as "E:".
                    var driveLetter = cacheConfig.CachePath.Substring(0, 2);
                    // Set before SelectedDrive so the setter keeps this folder part; e.g. a stored
                    // "E:\Cache" with E: missing and C: first in the list ends as "C:\Cache".
                    CacheFolderPath = cacheConfig.CachePath;
                    var defaultSelectedDrive =
                        AvailableDrives.FirstOrDefault(d => d.Letter.Equals(driveLetter, StringComparison.OrdinalIgnoreCase)) ??
                        AvailableDrives.FirstOrDefault();
                    if (defaultSelectedDrive != null)
                    {
                        SelectedDrive = defaultSelectedDrive;
                    }
                    // Assigned while _mIsInitializing is true, so the helper-text flag stays off.
                    EvictionThreshold = cacheConfig.EvictionThreshold.ToString();
                }
            }
            finally
            {
                // Reset even if an await throws, so later calls to Initialize and refresh still run.
                _mIsInitializing = false;
            }
        }

        /// <summary>
        /// Reloads the drive list with fresh sizes and reselects a drive; unlike Initialize, it
        /// does not reread the stored configuration.
        /// </summary>
        public async Task RefreshAvailableDrivesAsync()
        {
            // Skips while a refresh or Initialize is already running, so two loads never overlap.
            if (IsRefreshing || _mIsInitializing)
            {
                _mLogger.Info(
                    $"Skipping RefreshAvailableDrivesAsync: user may have opened the dropdown during initialization. IsRefreshing={IsRefreshing}, _mIsInitializing={_mIsInitializing}");
                return;
            }

            using var _ = new WaitCursor();
            IsRefreshing = true;
            try
            {
                // Matched by letter below, since the reloaded list holds new item objects.
                var currentlySelectedDrive = SelectedDrive;
                var getDrivesResult = await _mGetAvailableNTFSDrivesQuery.Get();
                var driveItems = new List<DriveItemViewModel>();
                var drives = getDrivesResult.IsSuccess ? getDrivesResult.Value : new List<LocalDriveInfo>();
                foreach (var drive in drives)
                {
                    driveItems.Add(new DriveItemViewModel(drive.Letter, drive.Label, drive.AvailableGiB, drive.TotalGiB));
                }

                AvailableDrives = new ObservableCollection<DriveItemViewModel>(driveItems);
                // Preserve selection if drive still exists, otherwise select first available drive
                var drive_to_select = currentlySelectedDrive == null
                    ? AvailableDrives.FirstOrDefault()
                    : AvailableDrives.FirstOrDefault(d => d.Letter.Equals(currentlySelectedDrive.Letter, StringComparison.OrdinalIgnoreCase)) ??
                      AvailableDrives.FirstOrDefault();

                // Goes through the setter, so the folder path, warning and help text are
                // recomputed with the fresh sizes; if no drives remain this is null and those
                // steps are skipped.
                SelectedDrive = drive_to_select;
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Same checks as the start of ValidateAndSaveConfiguration, but on the text passed in: "",
        /// " ", "abc" and "7" set the error; "8" or more clears it.
        /// </summary>
        public void ValidateEvictionThresholdOnFocusLost(string value)
        {
            if (string.IsNullOrWhiteSpace(value) ||
                !int.TryParse(value, out var newThreshold) ||
                newThreshold < _mMinEvictionThresholdGiB)
            {
                IsEvictionThresholdError = true;
                return;
            }

            IsEvictionThresholdError = false;
        }

        public void UpdateHelpText()
        {
            // Example: TotalSize 500 gives a maximum of 450; 237.5 gives floor(213.75) = 213.
            // Requires a selected drive.
            var maxAllowedEvictionThreshold = Math.Floor(SelectedDrive.TotalSize * 0.9);
            HelpTextForEvictionThreshold =
                string.Format(Resources.ABCCacheThresholdHelper_Text, _mMinEvictionThresholdGiB, maxAllowedEvictionThreshold);
        }

        /// <summary>
        /// Returns true only when the save command succeeds with status Success; every other path
        /// returns false.
        /// </summary>
        public async Task<bool> ValidateAndSaveConfiguration()
        {
            // Only the lower bound is checked here; a too-high value is reported by the command as
            // EvictionThresholdHigh.
            var newThresholdGiB = 0;
            if (string.IsNullOrWhiteSpace(EvictionThreshold) ||
                !int.TryParse(EvictionThreshold, out newThresholdGiB) ||
                newThresholdGiB < _mMinEvictionThresholdGiB)
            {
                IsEvictionThresholdError = true;
                return false;
            }

            try
            {
                // _mConfigureExistingCache is sent as updateExisting.
                var result = await _mSaveCacheConfigurationCommand.Execute(_mUsername, _mActualCysavikDomain,
                    SelectedDrive.Letter, newThresholdGiB, _mConfigureExistingCache);
                if (result.IsFailed)
                {
                    _mLogger.Error($"Failed to configure ABC cache: {string.Join(", ", result.Errors)}");
                    return false;
                }

                return HandleConfigurationResponse(result.Value);
            }
            catch (Exception e)
            {
                // Exceptions from the command are logged and turned into false rather than
                // propagated.
                _mLogger.Error($"Failed to configure ABC cache: {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Maps each response status to UI state; only Success returns true.
        /// </summary>
        private bool HandleConfigurationResponse(ABCCacheConfigurationResult response)
        {
            switch (response.Status)
            {
                case ConfigurationStatus.Success:
                    return true;

                case ConfigurationStatus.InsufficientSpace:
                    // Refreshes the selected drive's sizes from the response so the displayed free
                    // space matches what the save saw.
                    if (response.UpdatedDriveInfo is not null)
                    {
                        _mSelectedDrive.AvailableSize = response.UpdatedDriveInfo.AvailableGiB;
                        _mSelectedDrive.TotalSize = response.UpdatedDriveInfo.TotalGiB;
                        OnPropertiesChanged(nameof(SelectedDrive));
                    }
                    // Goes through the setter, so ShouldAllowSave becomes false unless an existing
                    // cache is being configured.
                    ShouldShowInsufficientSpaceWarning = true;
                    return false;
                case ConfigurationStatus.DiskInfoUnavailable:
                    // Drops the drive that could not be read and picks the first remaining one, or
                    // null if none are left; the fields are written directly, so the selection
                    // setter's path, warning and help-text updates don't run.
                    _mAvailableDrives?.Remove(_mSelectedDrive);
                    _mSelectedDrive = _mAvailableDrives?.FirstOrDefault() ?? null;
                    OnPropertiesChanged(nameof(AvailableDrives), nameof(SelectedDrive));
                    return false;
                case ConfigurationStatus.EvictionThresholdLow:
                    IsEvictionThresholdError = true;
                    return false;
                case ConfigurationStatus.EvictionThresholdHigh:
                    // Clears the input; because this is not during Initialize, the helper-text
                    // flag turns on.
                    EvictionThreshold = string.Empty;
                    if (response.UpdatedDriveInfo is not null)
                    {
                        if (_mSelectedDrive is not null)
                        {
                            _mSelectedDrive.AvailableSize = response.UpdatedDriveInfo.AvailableGiB;
                            _mSelectedDrive.TotalSize = response.UpdatedDriveInfo.TotalGiB;
                        }
                        else
                        {
                            // With nothing selected, the drive is found by letter in the list and
                            // selected through the field; a letter not in the list changes
                            // nothing.
                            var updatedDrive =
                                _mAvailableDrives?.FirstOrDefault(d =>
                                    d.Letter.Equals(response.UpdatedDriveInfo.Letter,
                                        StringComparison.OrdinalIgnoreCase));
                            if (updatedDrive is not null)
                            {
                                updatedDrive.AvailableSize = response.UpdatedDriveInfo.AvailableGiB;
                                updatedDrive.TotalSize = response.UpdatedDriveInfo.TotalGiB;
                                _mSelectedDrive = updatedDrive;
                            }
                        }
                        OnPropertiesChanged(nameof(SelectedDrive));
                    }
                    return false;

                default:
                    // Statuses without their own case are only logged.
                    _mLogger.Error($"Response: {response.Status}");
                    return false;
            }
        }

        /// <summary>
        /// Upper threshold for the selected drive, not rounded, unlike the help text: TotalSize
        /// 237.5 gives 213.75; with no drive selected it gives 0.
        /// </summary>
        public double GetMaxThresholdForSelectedDrive()
        {
            var selectedDrive = SelectedDrive;
            if (selectedDrive == null)
                return 0;

            return selectedDrive.TotalSize * 0.9;
        }
    }
}
