/*
 * One connected-folders page for the what's-new dialog. It has an empty learn-more link and uses
 * its class name as the dialog name.
 */
using WelraVik.Onboarding.Common;

namespace WelraVik.Onboarding.WhatsNewOnboardingViewModels
{
    public class OnboardingConnectedFoldersContentPartOneViewModel : IOnboardingDialogContent
    {
        public string LearnMoreURL => string.Empty;

        public string DialogName { get; } = nameof(OnboardingConnectedFoldersContentPartOneViewModel);
    }
}
