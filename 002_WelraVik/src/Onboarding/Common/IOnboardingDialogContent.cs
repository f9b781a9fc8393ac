/*
 * Describes the content of one onboarding dialog: its name and a learn-more URL, both read-only.
 */
namespace WelraVik.Onboarding.Common
{
    public interface IOnboardingDialogContent
    {
        string LearnMoreURL { get; }
        string DialogName { get; }
    }
}
