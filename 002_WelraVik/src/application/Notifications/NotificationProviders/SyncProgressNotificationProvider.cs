/*
 * Produces a syncing-status notification from transfer progress. Three sources trigger it:
 * transfer progress data events, limited to one update per 500 ms; pipe sync progress events,
 * where a JSON boolean Data of false clears the notification; and the app message
 * "UpdateSyncStateInALUI", which forces a rebuild. UpdateNotification counts offline transfers and
 * non-offline uploads, sums their remaining bytes, and builds a bold title followed by the size.
 * When nothing is transferring but the app reports syncing, it shows the title alone. _lastMessage
 * holds the last text so that the same text creates no new Notification and raises no event.
 */
using System;
using System.Linq;
using WelraVik;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using WelraVik.application.Notifications.Model;

namespace WelraVik.application.Notifications.NotificationProviders
{
    public class SyncProgressNotificationProvider : INotificationProvider
    {
        public SyncProgressNotificationProvider()
        {
            // The three sources are static events, so their handlers are attached as soon as the
            // object is built.
            TransferProgressManager.TransferProgressDataEvent += OnTransferProgressDataEvent;
            PipeEventManager.SyncProgressEvent += OnSyncProgressEvent;
            App.MessageMediator.MessageReceived += OnMessageMediatorMessageReceived;
        }

        void OnTransferProgressDataEvent()
        {
            var now = DateTime.UtcNow;
            // _lastUpdate starts at MinValue, so the first event always passes. With events at 0,
            // 200 and 600 ms, updates happen at 0 and 600.
            if (now - _lastUpdate < _minUpdateInterval)
                return;
            UpdateNotification();
            // The time is stamped after the update, so an update that throws leaves the next event
            // free to try again.
            _lastUpdate = now;
        }

        void OnSyncProgressEvent(string parameters)
        {
            // A failed parse, a null result or Data true all fall through to a normal update. Only
            // a parsed false clears.
            if (JsonUtils.TryDeserializeJson(parameters, out ECDEventParameter<bool> syncProgressData))
            {
            if (syncProgressData != null && !syncProgressData.Data)
            {
                // Resetting _lastMessage makes the next update publish even if its text matches
                // the one shown before the clear.
                _lastMessage = null;
                Notification = null;
                return;
                }
            }

            UpdateNotification();
        }

        void OnMessageMediatorMessageReceived(string jsonMessage)
        {
            // Any command name other than the one below is ignored.
            var crackedMessage = App.CrackAppMessage(jsonMessage, out var message);
            switch (crackedMessage)
            {
                case "UpdateSyncStateInALUI":
                    // This just forces UpdateNotification to construct the item again (we need it cause of possible locale change)
                    _lastMessage = null;
                    UpdateNotification();
                    break;
            }
        }

        Notification _notification;
        DateTime _lastUpdate = DateTime.MinValue;
        readonly TimeSpan _minUpdateInterval = TimeSpan.FromMilliseconds(500);
        string _lastMessage;

        public Notification Notification
        {
            get => _notification;
            private set
            {
                if (Equals(value, _notification))
                {
                    return;
                }
                _notification = value;
                NotificationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler NotificationChanged;
        private void UpdateNotification()
        {
            var offlineTransferCounts = TransferProgressManager.GetTotalOfflineTransferCounts();
            uint offlineCountSnapshot = offlineTransferCounts.Count;
            long offlineRemainingSnapshot = offlineTransferCounts.RemainingBytesPerBatch;
            var onlineUploadList = TransferProgressManager.GetUploadProgressUpdateList();

            // Only non-offline entries of the upload list are counted here, because offline
            // transfers come from GetTotalOfflineTransferCounts.
            var onlineCount = onlineUploadList.Count(x => !x.IsOffline);
            // Each file's remainder is clamped at zero, so FileSize 100 with TransferredBytes 120
            // adds 0. The checked addition throws OverflowException rather than wrapping.
            long onlineRemaining = (onlineCount > 0)
                ? onlineUploadList
                    .Where(x => !x.IsOffline)
                    .Select(x => Math.Max(0L, x.FileSize - x.TransferredBytes))
                    .Aggregate(0L, (acc, cur) => checked(acc + cur))
                : 0L;

            int totalItems = (int)offlineCountSnapshot + onlineCount;
            if (totalItems <= 0)
            {
                // A null TheApp counts as not syncing.
                if (App.TheApp?.IsSyncing == true)
                {
                    var title = Properties.Resources.ALUINotifications_SyncInProgress_Title;
                    var message = $"<Bold>{title}</Bold>";
                    if (!string.Equals(message, _lastMessage, StringComparison.Ordinal))
                    {
                        _lastMessage = message;
                        Notification = new Notification(message, 10, NotificationType.Info, NotificationTabs.All);
                    }
                    return;
                }

                _lastMessage = null;
                Notification = null;
                return;
            }

            // Offline 1,000,000 plus online 500,000 gives 1,500,000 bytes, which is then formatted
            // to one decimal.
            long totalBytesToTransfer = offlineRemainingSnapshot + onlineRemaining;
            string sizeThing = totalBytesToTransfer.ToHumanSizeOneDecimal();

            string message2;
            // Exactly one item uses the singular title. Two or more use the format title with the
            // count, for example 3.
            if (totalItems <= 1)
            {
                string title = Properties.Resources.ALUINotifications_SyncingOneItem_Title;
                message2 = $"<Bold>{title}</Bold> {sizeThing}";
            }
            else
            {
                string title = string.Format(Properties.Resources.ALUINotifications_SyncingManyItems_Title_Format, totalItems);
                message2 = $"<Bold>{title}</Bold> {sizeThing}";
            }

            // Identical text, compared ordinally, keeps the current Notification, so subscribers
            // see no change.
            if (string.Equals(message2, _lastMessage, StringComparison.Ordinal))
                return;
            
            _lastMessage = message2;
            Notification = new Notification(message2, 10, NotificationType.Info, NotificationTabs.All);
        }
    }
}
