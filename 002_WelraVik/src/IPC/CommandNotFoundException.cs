/*
 * Signals that an incoming command names no known handler, carrying its name and full raw text for
 * logging; ToString appends both to the base text.
 */
using System;

namespace WelraVik.IPC
{
    public class CommandNotFoundException : Exception
    {
        public string FullCommand { get; private set; }
        public string CommandName { get; private set; }

        public CommandNotFoundException(string msg, string eventName, string fullEvent) : base(msg)
        {
            CommandName = eventName;
            FullCommand = fullEvent;
        }

        public override string ToString()
        {
            return base.ToString() + " Command Name: " + CommandName + ", Full Command: " + FullCommand;
        }
    }
}
