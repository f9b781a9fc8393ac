/*
 * Shows the single offline notification whenever WELNOVELNetworkStatus reports the network
 * unavailable and clears it when available. The state is set at construction and on each
 * AvailabilityChanged event.
 */
using System;
using WelraVik.application.Notifications.Model;
using WelraVik.Utils;

namespace WelraVik.application.Notifications.NotificationProviders
{
    public class OfflineNotificationProvider : INotificationProvider
    {
        private Notification _notification;
        public Notification Notification
        {
            get => _notification;
            private set
            {
                // Only the one cached OfflineNotification object is ever assigned, so repeated
                // unavailable events find it already set and raise nothing.
                if (Equals(value, _notification))
                {
                    return;
                }
                _notification = value;
                NotificationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        readonly OfflineNotification _offlineNotification = new OfflineNotification();

        public OfflineNotificationProvider()
        {
            WELNOVELNetworkStatus.AvailabilityChanged += OnNetworkAvailabilityChanged;
            // Sets the starting state. No handler can be attached yet, so the event raised here
            // has no listener.
            Notification = WELNOVELNetworkStatus.IsAvailable ? null : _offlineNotification;
        }

        void OnNetworkAvailabilityChanged(object sender, NetworkStatusChangedArgs e)
        {
            Notification = e.IsAvailable ? null: _offlineNotification;
        }

        public event EventHandler NotificationChanged;
    }
}
