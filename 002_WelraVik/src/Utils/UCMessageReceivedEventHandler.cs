/*
 * Declares a callback type that receives a single message string.
 */
namespace WelraVik.Utils
{
    public delegate void UCMessageReceivedEventHandler(string message);
}
