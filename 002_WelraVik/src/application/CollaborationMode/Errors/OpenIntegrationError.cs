/*
 * FluentResults error carrying an integer code. Code 1 sets IsInOfflineMode, code 0 sets
 * NoNetwork, and any other code sets neither.
 */
using FluentResults;

namespace WelraVik.application.CollaborationMode.Errors
{
    public class OpenIntegrationError : Error
    {
        private readonly int errorCode;
        
        public OpenIntegrationError(int errorCode)
        {
            this.errorCode = errorCode;
        }

        public bool IsInOfflineMode => errorCode == 1;
        public bool NoNetwork => errorCode == 0;
    }
}
