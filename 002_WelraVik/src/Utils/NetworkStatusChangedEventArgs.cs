/*
 * Declares the handler signature for network status change events, which take a sender and a
 * NetworkStatusChangedArgs.
 */
namespace WelraVik.Utils
{
    internal delegate void NetworkStatusChangedHandler(object sender, NetworkStatusChangedArgs e);
}
