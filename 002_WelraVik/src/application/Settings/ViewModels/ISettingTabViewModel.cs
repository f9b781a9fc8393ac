/*
 * A settings tab with an index, header text and width, automation ID and matching notification
 * tab. It has awaitable hooks for opening and closing, plus a bool check on navigating away.
 */
using WelraVik.application.Notifications.Model;
using System.Threading.Tasks;

namespace WelraVik.application.Settings.ViewModels
{
    public interface ISettingTabViewModel
    {
        int Index { get; }
        int HeadersMaxWidth { get; }
        string Header { get; }
        string AutomationId { get; }
        NotificationTabs NotificationTab { get; }
        Task<bool> CanNavigateAway();
        Task OnTabClosed();
        Task OnTabOpened();
    }
}
