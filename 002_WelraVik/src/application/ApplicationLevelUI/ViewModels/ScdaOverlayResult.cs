/*
 * Records how an SCDA overlay ended: dismissed, action clicked or learn more clicked.
 */
namespace WelraVik.application.ApplicationLevelUI.ViewModels;

public enum ScdaOverlayResult
{
    Dismissed,
    ActionClicked,
    LearnMoreClicked
}
