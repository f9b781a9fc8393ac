/*
 * FluentResults error carrying a numeric code: 1 sets IsInOfflineMode, 0 sets NoNetwork, and any
 * other code sets neither flag.
 */
using FluentResults;

namespace WelraVik.application.OfflineFolders.Errors
{
    public class RemoveOfflineFolderError : Error
    {
        private readonly int errorCode;

        public RemoveOfflineFolderError(int errorCode)
        {
            this.errorCode = errorCode;
        }

        public bool IsInOfflineMode => errorCode == 1;
        public bool NoNetwork => errorCode == 0;
    }
}
