/*
 * Delivers each sent string synchronously to the MessageReceived subscribers; with none attached,
 * Send does nothing.
 */
namespace WelraVik.Utils.MessageMediators
{
    public class UCMessageMediator : IMessageMediator
    {
#pragma warning disable CA1003 // Use generic event handler instances
        public event UCMessageReceivedEventHandler MessageReceived;
#pragma warning restore CA1003 // Use generic event handler instances

        public void Send(string message)
        {
            MessageReceived?.Invoke(message);
        }
    }
}
