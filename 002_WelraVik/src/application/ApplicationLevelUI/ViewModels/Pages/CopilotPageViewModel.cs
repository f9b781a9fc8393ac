/*
 * Sets up a web page view model that points the base at a fixed relative URL and reports constant
 * icon, text and tooltip values.
 */
using WelraVik.application.ApplicationLevelUI.Services;
using WelraVik.IPC.Commands;

namespace WelraVik.application.ApplicationLevelUI.ViewModels.Pages
{
    public class CopilotPageViewModel : WebPageViewModelBase
    {
        /// <summary>
        /// Rebuilt on every read; Capabilities lands inside the query string, ahead of the
        /// #copilot-hub/ fragment.
        /// </summary>
        private static string CopilotPageRelativeUrl => $"/app/index.do?embeddedCopilotHubForDesktopApp=true{Capabilities}#copilot-hub/";

        /// <summary>
        /// The relative URL is read once here, when the base constructor runs.
        /// </summary>
        public CopilotPageViewModel(IGetNavigateServicesUrlWELNOVELQuery getNavigateServicesUrlCommand, WebPageStateManager stateManager) :
            base(getNavigateServicesUrlCommand, stateManager, CopilotPageRelativeUrl)
        {

        }
        public override string IconKey
        {
            get { return "CopilotIcon"; }
        }

        public override string SelectedIconKey
        {
            get { return "CopilotSelectedIcon"; }
        }

        public override string TextToShow
        {
            get { return "Copilot"; }
        }

        public override string ToolTipText => "Copilot";
        
        /// <summary>
        /// Constant values: no sync progress and no badge for this page.
        /// </summary>
        public bool ShowSyncProgress => false;

        public string BadgeInformation => null;
    }
}
