/*
 * Shows the onboarding dialogs and returns a task that callers can await until it completes.
 */
using System.Threading.Tasks;

namespace WelraVik.Onboarding.OnboardingManagers
{
    public interface IOnboardingDialogManager
    {
        Task ShowOnboardingsDialog();
    }
}
