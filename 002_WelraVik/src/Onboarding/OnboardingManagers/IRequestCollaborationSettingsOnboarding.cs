/*
 * Lets callers request the collaboration settings onboarding; it takes no arguments and returns
 * nothing.
 */
namespace WelraVik.Onboarding.OnboardingManagers
{
    public interface IRequestCollaborationSettingsOnboarding
    {
        void RequestOnboarding();
    }
}
