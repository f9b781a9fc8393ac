/*
 * Inert page entry: all of its identity, icon, tooltip and badge values are null, it is always
 * hidden, it ignores IsVisible writes, and it shows no sync progress.
 */
namespace WelraVik.application.ApplicationLevelUI.ViewModels.Pages
{
    public class ALUIDynamicPagesPlaceholderViewModel : IApplicationLevelUIPageViewModel
    {
        public string ReferenceID => null;
        public string IconKey => null;
        public string SelectedIconKey => null;
        public string ToolTipText => null;
        public bool IsVisible { get => false; set { } }
        public bool ShowSyncProgress => false;
        public string BadgeInformation => null;
    }
}
