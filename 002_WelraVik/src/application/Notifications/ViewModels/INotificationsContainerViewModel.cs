/*
 * View model with a visibility flag and one notification; SetCurrentTab receives the
 * NotificationTabs value of the open tab.
 */
using WelraVik.application.Notifications.Model;

namespace WelraVik.application.Notifications.ViewModels
{
    public interface INotificationsContainerViewModel : global::Common.IViewModel
    {
        bool IsVisible { get; }
        NotificationViewModel Notification { get; }
        void SetCurrentTab(NotificationTabs currentTab);
    }
}
