/*
 * Ties an onboarding popup view model to a parent view model of type TParentViewModel. The parent
 * is registered through InitializeAndRegisterParent.
 */
using WelraVik.Onboarding.ViewModels;

namespace WelraVik.Onboarding.OnboardingManagers
{
    public interface IOnboardingPopupManager<TParentViewModel>
    {
        void InitializeAndRegisterParent(TParentViewModel parentViewModel);
        IOnboardingPopupVM<TParentViewModel> OnboardingViewModel { get; }
    }
}
