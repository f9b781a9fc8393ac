/*
 * Error carrying a numeric code: 1 sets IsInOfflineMode, 0 sets NoNetwork, and any other code sets
 * neither; it has no message.
 */
using FluentResults;

namespace WelraVik.application.ConnectedFolders.Errors
{
    public class DisconnectConnectedFolderError : Error
    {
        private readonly int errorCode;

        public DisconnectConnectedFolderError(int errorCode)
        {
            this.errorCode = errorCode;
        }

        public bool IsInOfflineMode => errorCode == 1;
        public bool NoNetwork => errorCode == 0;
    }
}
