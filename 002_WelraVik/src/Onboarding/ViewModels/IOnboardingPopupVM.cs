/*
 * Describes a closable onboarding popup view model. It reports whether it can show, exposes a
 * setting value, and is told which popup came before it.
 */
using Common.Dialog;
using WelraVik.Onboarding.OnboardingManagers;

namespace WelraVik.Onboarding.ViewModels
{
    public interface IOnboardingPopupVM<TParentViewModel> : IDialogRequestClose
    {
        bool CanShow { get; }
        bool SettingValue { get; }
        void OnBeforeShow(IOnboardingPopupVM<TParentViewModel> previousPopup);
    }
}
