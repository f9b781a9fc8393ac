/*
 * Supplies the pages of a multi-step collaboration onboarding dialog. The four subclasses add
 * nothing, so each page differs from the others only by its type, and all of them share one
 * help-article link.
 */
using WelraVik.Onboarding.Common;

namespace WelraVik.Onboarding.CollaborationOnboardingInAppViewModels
{
    internal class CollaborationOnboardingInAppContent : IOnboardingDialogContent
    {
        public string LearnMoreURL => "https://helpdesk.example/hc/en-us/articles/360053677912";

        /// <summary>
        /// GetType() returns the runtime type, so a PartTwo instance reports
        /// "CollaborationOnboardingInAppContentPartTwo", not the base class name.
        /// </summary>
        public string DialogName => GetType().Name;
    }

    internal class CollaborationOnboardingInAppContentPartOne : CollaborationOnboardingInAppContent
    {
        
    }

    internal class CollaborationOnboardingInAppContentPartTwo : CollaborationOnboardingInAppContent
    {
        
    }

    internal class CollaborationOnboardingInAppContentPartThree : CollaborationOnboardingInAppContent
    {
        
    }

    internal class CollaborationOnboardingInAppContentPartFour : CollaborationOnboardingInAppContent
    {
        
    }

}
