/*
 * Callout view model that shows a resource text and opens a fixed learn-more address in the
 * browser when its command runs.
 */
using Common;

using WelraVik.application.Callouts.ViewModels;
using WelraVik.Utils;

namespace WelraVik.application.CollaborationMode.ViewModels.Callouts
{
    public class MakeSureCysavikIsSourceCalloutViewModel : CalloutViewModelBase
    {
        private string _mLearnMoreUri = "https://helpdesk.example/hc/en-us/articles/15808091476621-Co-Edit-using-the-Microsoft-Office-Desktop-Preview-";
        public MakeSureCysavikIsSourceCalloutViewModel()
        {
            Message = Properties.Resources.WopiMakeSureCysavikIsSource_Text;
            // The command can always execute; running it passes the stored address to
            // ProcessUtils.StartBrowserProcess.
            LearnMoreCommand = new RelayCommand(o => true, ExecuteLearnMoreCommand);
        }

        private void ExecuteLearnMoreCommand(object obj)
        {
            ProcessUtils.StartBrowserProcess(_mLearnMoreUri);
        }

    }
}
