/*
 * Lists connection states; with no explicit values, each member's number is its position from
 * zero.
 */
namespace WelraVik.ViewModel
{
    enum TurboConnectStatus
    {
        NotAvailable,
        Connected,
        Available,
        Unhealthy,
        Unreachable,
        Connecting,
        ConnectFailed,
        Offline,
        NotSupported
    }
}
