using WelraVik.Utils;

namespace WelraVik.application.Utils
{
    /// <summary>
    /// Reports availability as given by WELNOVELNetworkStatus.
    /// </summary>
    public class WELNOVELNetworkStatusChecker : INetworkStatusChecker
    {
        public bool IsAvailable => WELNOVELNetworkStatus.IsAvailable;
    }
}
