/*
 * Relays the facade's two notifications to bindings and decides whether each one is visible. The
 * tab notification is visible whenever it is non-null. The application-level one is visible only
 * when, in addition, at least one connected drive is mounted. The optional drives query is
 * evaluated once at construction and again on each DataChanged, with failures logged and treated
 * as no drives. SetCurrentTab forwards to the facade, which may raise NotificationChanged and so
 * update Notification during the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using WelraVik.application.Notifications.Model;
using NLog;

namespace WelraVik.application.Notifications.ViewModels
{
    public class NotificationsContainerViewModel : ObservableObject, INotificationsContainerViewModel
    {
        private readonly INotificationFacade _mNotificationFacade;

        private NotificationViewModel notification;

        private readonly IGetConnectedDrivesWELNOVELQuery _getConnectedDrivesQuery;
        private static readonly Logger _logger = LogHelper.GetLogger("NotificationsContainerViewModel");

        /// <summary>
        /// Without a query, HasAnyDrives stays false, so IsVisibleInALUI is always false.
        /// </summary>
        public NotificationsContainerViewModel(INotificationFacade notificationFacade, IGetConnectedDrivesWELNOVELQuery getConnectedDrivesQuery = null)
        {
            _mNotificationFacade = notificationFacade;
            _getConnectedDrivesQuery = getConnectedDrivesQuery;
            _mNotificationFacade.NotificationChanged += _mNotificationFacade_NotificationChanged;
            _mNotificationFacade.ALUINotificationChanged += _mNotificationFacade_ALUINotificationChanged;
            if (_getConnectedDrivesQuery != null)
            {
                // The async lambda runs as an async void handler. Exceptions are caught inside
                // UpdateHasAnyDrivesAsync, so none escape it.
                _getConnectedDrivesQuery.DataChanged += async (_, __) =>
                {
                    await UpdateHasAnyDrivesAsync();
                };
                // trigger an initial evaluation
                _ = UpdateHasAnyDrivesAsync();
            }
        }

        private async Task UpdateHasAnyDrivesAsync()
        {
            try
            {
                var drives = await _getConnectedDrivesQuery.Get();
                // A null list, an empty list, or no mounted drive all give false.
                HasAnyDrives = drives != null && drives.Any(d => d.Mounted);
            }
            catch (Exception ex)
            {
                // log but don't rethrow, so the UI doesn't crash on bad IPC
                _logger.Error(ex, "UpdateHasAnyDrivesAsync threw, defaulting HasAnyDrives = false");
                // Any failure from the query counts as no drives, which hides the
                // application-level notification.
                HasAnyDrives = false;
            }
        }
        private bool _hasAnyDrives;
        
        public bool HasAnyDrives
        {
            get => _hasAnyDrives;
            private set
            {
                // Both names are raised because IsVisibleInALUI is derived from this value.
                if (_hasAnyDrives == value) return;
                _hasAnyDrives = value;
                OnPropertyChanged(nameof(HasAnyDrives));
                OnPropertyChanged(nameof(IsVisibleInALUI));
            }
        }



        private void _mNotificationFacade_NotificationChanged(object sender, NotificationViewModel e)
        {
            Notification = e;
        }
        private void _mNotificationFacade_ALUINotificationChanged(object sender, NotificationViewModel e)
        {
            ALUINotification = e;
        }
        
        public NotificationViewModel Notification
        {
            get => notification;
            // No equality check is made here. The facade hands over a new view model on each
            // change anyway, and IsVisible is refreshed together with the value.
            set
            {
                notification = value;
                OnPropertyChanged(nameof(Notification));
                OnPropertyChanged(nameof(IsVisible));
            }
        }
        
        private NotificationViewModel ALUInotification;
        public NotificationViewModel ALUINotification
        {
            get => ALUInotification;
            set
            {
                ALUInotification = value;
                OnPropertyChanged(nameof(ALUINotification));
                OnPropertyChanged(nameof(IsVisibleInALUI));
            }
        }

        public bool IsVisible => Notification != null;

        /// <summary>
        /// Changing the tab can make the facade raise NotificationChanged during this call, which
        /// sets Notification.
        /// </summary>
        public void SetCurrentTab(NotificationTabs currentTab)
        {
            _mNotificationFacade.CurrentTab = currentTab;
        }

        /// <summary>
        /// Both conditions are needed: a notification with no mounted drive stays hidden.
        /// </summary>
        public bool IsVisibleInALUI => HasAnyDrives && ALUINotification != null;
    }
}
