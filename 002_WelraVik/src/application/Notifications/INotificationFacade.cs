/*
 * Holds the current notification tab and two notification view models, Notification and
 * ALUINotification. Each view model has its own change event that carries the new view model.
 */
using WelraVik.application.Notifications.Model;
using WelraVik.application.Notifications.ViewModels;
using System;

namespace WelraVik.application.Notifications
{
    public interface INotificationFacade
    {
        NotificationTabs CurrentTab { get; set; }
        NotificationViewModel Notification { get; }
        NotificationViewModel ALUINotification { get; }
        event EventHandler<NotificationViewModel> NotificationChanged;
        event EventHandler<NotificationViewModel> ALUINotificationChanged;
    }
}
