/*
 * FluentResults error with a fixed message reporting that the application is offline.
 */
using FluentResults;

namespace WelraVik.application.Common.Errors
{
    public class ApplicationIsOfflineError : Error
    {
        public ApplicationIsOfflineError() : base("Application is offline.")
        { }
    }
}
