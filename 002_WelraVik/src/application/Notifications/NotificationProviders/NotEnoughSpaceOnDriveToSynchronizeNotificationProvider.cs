/*
 * Mirrors the not-enough-space-to-sync cache as a notification. Each cache DataChanged either
 * clears the notification, when the data is null, or builds a new one holding SpaceToResumeSync.
 * Any change of the held value raises NotificationChanged so NotificationFacade can reselect.
 */
using System;
using WelraVik.application.Notifications.Model;
using WelraVik.Cache;

namespace WelraVik.application.Notifications.NotificationProviders
{
    public class NotEnoughSpaceOnDriveToSynchronizeNotificationProvider : INotificationProvider
    {
        readonly ICache<NotEnoughSpaceOnDriveToSynchronize> _mNotEnoughSpaceOnDriveToSynchronizeCache;
        Notification _mNotification;

        public NotEnoughSpaceOnDriveToSynchronizeNotificationProvider(
            ICache<NotEnoughSpaceOnDriveToSynchronize> notEnoughSpaceOnDriveToSynchronizeCache)
        {
            _mNotEnoughSpaceOnDriveToSynchronizeCache = notEnoughSpaceOnDriveToSynchronizeCache;
            // The cache is not read at construction. Notification stays null until the cache first
            // raises DataChanged, even if data is already present then.
            _mNotEnoughSpaceOnDriveToSynchronizeCache.DataChanged += NotEnoughSpaceOnDriveToSynchronizeCache_DataChanged;
        }

        private void NotEnoughSpaceOnDriveToSynchronizeCache_DataChanged(object sender, EventArgs e)
        {
            SetNotEnoughSpaceOnDriveToSynchronizeWarningMessage();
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
        void SetNotEnoughSpaceOnDriveToSynchronizeWarningMessage()
        {
            if (_mNotEnoughSpaceOnDriveToSynchronizeCache.Data == null)
            {
                Notification = null;
                return;
            }

            // A new object is built on each data change. Because it never equals the previous one,
            // each change raises NotificationChanged, even with the same text.
            Notification = new NotEnoughSpaceOnDriveToSynchronizeNotification(
                _mNotEnoughSpaceOnDriveToSynchronizeCache.Data.SpaceToResumeSync);
        }
    }
}
