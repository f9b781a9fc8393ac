/*
 * Lists four app modes: two online variants and two offline variants.
 */
namespace WelraVik
{
    public enum AppModeEnum
    {
        Online = 0,
        OnlineForced = 1,
        Offline = 2,
        OfflineMetered = 3,
    }
}
