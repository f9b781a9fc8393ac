/*
 * Mirrors the disk-space sync threshold cache as a notification. On each cache DataChanged it
 * builds a new threshold notification from the cache data, or clears the notification when the
 * data is null, and raises NotificationChanged when the value changes.
 */
using System;
using WelraVik.application.Notifications.Model;
using WelraVik.Cache;

namespace WelraVik.application.Notifications.NotificationProviders
{
    public class DiskSpaceSyncThresholdNotificationProvider : INotificationProvider
    {
        private readonly ICache<DiskSpaceSyncThreshold> _mDiskSpaceSyncThresholdCache;
        Notification _mNotification;

        public DiskSpaceSyncThresholdNotificationProvider(
            ICache<DiskSpaceSyncThreshold> diskSpaceSyncThresholdCache)
        {
            _mDiskSpaceSyncThresholdCache = diskSpaceSyncThresholdCache;
            // The cache is not read here. Notification stays null until the first DataChanged,
            // even if data is already present.
            _mDiskSpaceSyncThresholdCache.DataChanged += DiskSpaceSyncThresholdCache_DataChanged;
        }

        private void DiskSpaceSyncThresholdCache_DataChanged(object sender, EventArgs e)
        {
            SetThresholdWarningMessage();
        }

        public Notification Notification
        {
            get => _mNotification;
            private set
            {
                if (value == _mNotification)
                    return;

                _mNotification = value;
                NotificationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler NotificationChanged;

        /// <summary>
        /// A null cache data value clears the notification.
        /// </summary>
        void SetThresholdWarningMessage()
        {
			if (_mDiskSpaceSyncThresholdCache.Data == null)
            {
                Notification = null;
                return;
            }

            // A new object is built on every data change. Because it never equals the previous
            // one, each change raises NotificationChanged, even when the text is the same.
            Notification = new DiscSpaceSyncThresholdNotification(_mDiskSpaceSyncThresholdCache.Data.ThresholdLimit,
																 _mDiskSpaceSyncThresholdCache.Data.DiskSpaceToFree);
        }
    }
}
