/*
 * Lists two statuses, New and Earlier. New is zero and therefore the default.
 */
namespace WelraVik.ViewModel;

public enum SkippedViewStatus
{
    New,
    Earlier,
}
