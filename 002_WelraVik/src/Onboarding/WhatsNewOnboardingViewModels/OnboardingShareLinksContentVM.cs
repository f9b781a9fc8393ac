using WelraVik.Onboarding.Common;

namespace WelraVik.Onboarding.WhatsNewOnboardingViewModels
{
    /// <summary>
    /// Share-links page for the what's-new dialog. It gives a help-article link and uses its fixed
    /// class name as the dialog name.
    /// </summary>
    public class OnboardingShareLinksContentVM : IOnboardingDialogContent
    {
        public string LearnMoreURL => 
            "https://helpdesk.example/hc/en-us/articles/28675867747725-Share-Links-through-the-Desktop-App";

        public string DialogName { get; } = nameof(OnboardingShareLinksContentVM);
    }
}
