/*
 * Lists Turbo connection statuses for the advanced view. NotAvailable is zero, so an unset status
 * reads as NotAvailable.
 */
using System.Windows.Media.Converters;

namespace WelraVik.application.AdvancedView.ViewModels
{
    internal enum TurboConnectStatus
    {
        NotAvailable,
        Connected,
        Available,
        Unhealthy,
        Unreachable,
        Connecting,
        ConnectFailed,
        Offline,
        NotSupported,
    }
}
