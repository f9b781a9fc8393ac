
/*
 * Describes one page entry: its reference ID, icon keys for the normal and selected states,
 * tooltip and badge text, a sync-progress flag, and a visibility that can be set.
 */
namespace WelraVik.application.ApplicationLevelUI.ViewModels.Pages
{
    public interface IApplicationLevelUIPageViewModel
    {
        string ReferenceID { get; }
        string IconKey { get; }
        string SelectedIconKey { get; }
        string ToolTipText { get; }
        bool IsVisible { get; set; }
        bool ShowSyncProgress { get; }
        string BadgeInformation { get; }
    }
}
