/*
 * Reports network availability by reading NetworkStatus.IsAvailable on each request.
 */
using WelraVik.Utils;

namespace WelraVik.application.Utils
{
    public class NetworkStatusChecker : INetworkStatusChecker
    {
        public bool IsAvailable => NetworkStatus.IsAvailable;
    }
}
