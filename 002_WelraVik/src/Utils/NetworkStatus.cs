using System.Net.NetworkInformation;

namespace WelraVik.Utils
{
    /// <summary>
    /// Whether this machine has any working network connection, as Windows reports it.
    /// </summary>
    public static class NetworkStatus
    {
        public static bool IsAvailable => NetworkInterface.GetIsNetworkAvailable();
    }
}
