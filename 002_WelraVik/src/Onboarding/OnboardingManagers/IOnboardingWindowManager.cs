/*
 * Shows the onboardings and returns a task that callers can await.
 */
using System.Threading.Tasks;

namespace WelraVik.Onboarding.OnboardingManagers
{
    public interface IOnboardingWindowManager
    {
        Task ShowOnboardings();
    }
}
