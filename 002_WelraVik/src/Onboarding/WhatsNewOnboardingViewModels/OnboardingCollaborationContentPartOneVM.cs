/*
 * Pages for the collaboration section of the what's-new dialog. They share one help link. Each
 * page overrides DialogName with nameof its own class, so the name is fixed per type. A further
 * subclass of PartOne would still report PartOne's name.
 */
using WelraVik.Onboarding.Common;

namespace WelraVik.Onboarding.WhatsNewOnboardingViewModels
{
    public abstract class OnboardingCollaborationContent : IOnboardingDialogContent
    {
        public abstract string DialogName { get; }
        public string LearnMoreURL => "https://helpdesk.example/hc/en-us/articles/360053677912";
    }

    public class OnboardingCollaborationContentPartOneVM : OnboardingCollaborationContent
    {
        public override string DialogName { get; } = nameof(OnboardingCollaborationContentPartOneVM);       
    }
    public class OnboardingCollaborationContentPartTwoVM : OnboardingCollaborationContent
    {
        public override string DialogName { get; } = nameof(OnboardingCollaborationContentPartTwoVM);
    }

    public class OnboardingCollaborationContentPartThreeVM : OnboardingCollaborationContent
    {
        public override string DialogName { get; } = nameof(OnboardingCollaborationContentPartThreeVM);
    }
}
