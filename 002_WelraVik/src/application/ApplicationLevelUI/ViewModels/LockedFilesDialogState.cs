/*
 * Lists the states of the locked-files dialog: idle, unlocking or partly failed. Idle is the
 * default.
 */
namespace WelraVik.application.ApplicationLevelUI.ViewModels;

public enum LockedFilesDialogState
{
    Idle,
    Unlocking,
    PartialFailure
}
