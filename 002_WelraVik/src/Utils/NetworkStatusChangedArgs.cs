using System;

namespace WelraVik.Utils
{
    /// <summary>
    /// Carries the network availability after a change; it cannot be altered once created.
    /// </summary>
    public class NetworkStatusChangedArgs : EventArgs
    {
        public NetworkStatusChangedArgs(bool isAvailable)
        {
            IsAvailable = isAvailable;
        }

        public bool IsAvailable { get; }
    }
}
