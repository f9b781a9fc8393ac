/*
 * A FluentResults error holding a private integer code, readable only through two checks:
 * IsInOfflineMode for code 1 and NoNetwork for code 0.
 */
using FluentResults;

namespace WelraVik.application.AdvancedView.Errors
{
    public class ViewInCloudError : Error
    {
        private readonly int errorCode;

        public ViewInCloudError(int errorCode)
        {
            this.errorCode = errorCode;
        }

        public bool IsInOfflineMode => errorCode == 1;

        public bool NoNetwork => errorCode == 0;
    }
}
