/*
 * A read-only flag that tells whether the network is available.
 */
namespace WelraVik.application.Utils
{
    public interface INetworkStatusChecker
    {
        bool IsAvailable { get; }
    }
}
