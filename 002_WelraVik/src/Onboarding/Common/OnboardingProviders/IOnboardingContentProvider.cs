/*
 * Supplies onboarding dialog contents and lets the caller mark that onboarding as seen.
 */
using System.Collections.Generic;

namespace WelraVik.Onboarding.Common.OnboardingProviders
{
    public interface IOnboardingContentProvider
    {
        IReadOnlyCollection<IOnboardingDialogContent> Get();

        void SetOnboardingSeen();
    }
}
