/*
 * Merges the notifications of several providers into two selections: one for the currently
 * selected tab, and one for the application-level UI that ignores tabs. Any provider's
 * NotificationChanged recomputes both selections, while changing CurrentTab recomputes only the
 * tab selection. Each selection keeps the highest-Priority non-null notification and raises its
 * event only when the chosen object changes. Readers get a new NotificationViewModel built from
 * the stored notification on each property read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelraVik.application.Notifications.NotificationProviders;
using WelraVik.application.Notifications.ViewModels;
using WelraVik.application.Notifications.Model;

namespace WelraVik.application.Notifications
{
    public class NotificationFacade : INotificationFacade
    {
        readonly IReadOnlyCollection<INotificationProvider> _mNotificationProviders;
        NotificationTabs _mCurrentTab;
        Notification _mNotification;
        private Notification _mALUINotification;
		
		/// <summary>
		/// Handlers are attached before the collection is stored. Nothing is computed here, so both
		/// selections stay null until a provider first raises NotificationChanged.
		/// </summary>
		public NotificationFacade(IReadOnlyCollection<INotificationProvider> notificationProviders)
        {
            foreach (var manager in notificationProviders)
            {
                manager.NotificationChanged += NotificationManager_NotificationChanged;
            }
            
            _mNotificationProviders = notificationProviders;
            _mCurrentTab = NotificationTabs.Home;
        }

        private void NotificationManager_NotificationChanged(object sender, EventArgs e)
        {
            GetNotification();
            GetALUINotification();
        }

        private void GetNotification()
        {
            // OrderBy is ascending and stable, so LastOrDefault takes the highest Priority, and on
            // a tie the provider that comes last in collection order wins. With priorities 10 and
            // 1000 the 1000 one is chosen. No match gives null.
            var notification = _mNotificationProviders
                .Select(nm => nm.Notification)
                .Where(nm => nm != null && (nm.ShowOnTabs & CurrentTab) != 0)
                .OrderBy(n => n.Priority)
                .LastOrDefault();

            // An unchanged selection raises no event. A provider that builds a new object with the
            // same text still counts as a change.
            if(notification == _mNotification)
                return;

            _mNotification = notification;
            NotificationChanged?.Invoke(this, Notification);
        }

        private void GetALUINotification()
        {
            // Same selection without the tab filter. A notification limited to OfflineFolders can
            // therefore appear here while the Home tab shows nothing.
            var notification = _mNotificationProviders
                .Select(nm => nm.Notification)
                .Where(nm => nm != null)
                .OrderBy(n => n.Priority)
                .LastOrDefault();

            if(notification == _mALUINotification)
                return;

            _mALUINotification = notification;
            ALUINotificationChanged?.Invoke(this, ALUINotification);
            }
        
        public NotificationTabs CurrentTab
        {
            get => _mCurrentTab;
            set
            {
                if (_mCurrentTab == value)
                    return;

                _mCurrentTab = value;
                // Only the tab selection depends on CurrentTab, so the application-level selection
                // is left alone.
                GetNotification();
            }
        }

        public event EventHandler<NotificationViewModel> NotificationChanged;
        public event EventHandler<NotificationViewModel> ALUINotificationChanged;

        /// <summary>
        /// Builds a new view model on each read. NotificationViewModel throws if the stored message
        /// is null or empty.
        /// </summary>
        public NotificationViewModel Notification
        {
            get
            {
                if(_mNotification != null)
                   return new NotificationViewModel(_mNotification.Type, _mNotification.Message);
                return null;
            }
        }

        public NotificationViewModel ALUINotification
        {
            get
            {
                if(_mALUINotification != null)
                   return new NotificationViewModel(_mALUINotification.Type, RemoveNewlines(_mALUINotification.Message));
                return null;
            }
        }

        /// <summary>
        /// Null or empty input is returned unchanged. Otherwise "\r" is dropped and "\n" becomes a
        /// space, so "a\r\nb" becomes "a b".
        /// </summary>
        static string RemoveNewlines(string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;
                
            return input.Replace("\r", "").Replace("\n", " ");
        }
    }
}
