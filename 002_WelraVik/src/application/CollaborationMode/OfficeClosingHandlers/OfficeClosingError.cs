/*
 * FluentResults error that carries an ErrorType, letting callers tell a missing app, a busy app, a
 * missing file and other failures apart.
 */
using FluentResults;

namespace WelraVik.application.CollaborationMode.OfficeClosingHandlers
{
    public class OfficeClosingError : Error
    {
        public ErrorType Type;

        public enum ErrorType
        {
            APP_NOT_RUNNING,
            APP_BUSY,
            FILE_NOT_FOUND,
            ERROR,
        }

        public OfficeClosingError(ErrorType type, string errorMessage = "" ) : base(errorMessage)
        {
            Type = type;
        }
    }
}
