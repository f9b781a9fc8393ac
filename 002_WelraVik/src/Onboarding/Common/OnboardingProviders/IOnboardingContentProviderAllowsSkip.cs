/*
 * Extends the content provider so that onboarding can also be marked as skipped, not only as seen.
 */
namespace WelraVik.Onboarding.Common.OnboardingProviders
{
    public interface IOnboardingContentProviderAllowsSkip : IOnboardingContentProvider
    {
        void SetOnboardingSkipped();
    }
}
