/*
 * Exposes one current Notification and raises a data-less NotificationChanged, so readers fetch
 * Notification again.
 */
using WelraVik.application.Notifications.Model;
using System;

namespace WelraVik.application.Notifications.NotificationProviders
{
    public interface INotificationProvider
    {
        event EventHandler NotificationChanged;
        Notification Notification { get; }
    }
}
