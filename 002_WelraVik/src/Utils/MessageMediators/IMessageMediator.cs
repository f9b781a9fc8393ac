/*
 * Sends string messages, and exposes a MessageReceived event whose handler takes a single message
 * string.
 */
using System;

namespace WelraVik.Utils.MessageMediators
{
    //  define a public observer
    public delegate void UCMessageReceivedEventHandler(String message);

    public interface IMessageMediator
    {
        event UCMessageReceivedEventHandler MessageReceived;
        void Send(string message);
    }
}
