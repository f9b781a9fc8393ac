/*
 * A FluentResults error carrying an integer code, where IsOfflineError is true only for code 0
 * (NoNetwork) or 1 (AppIsInOfflineMode), and false for any other code.
 */
using FluentResults;
using System;

namespace WelraVik.application.AdvancedView.Errors
{
    public class ManualLockError : Error
    {
        private const Int32 NoNetwork = 0;
        private const Int32 AppIsInOfflineMode = 1;

        public Int32 ErrorCode { get; }

        public Boolean IsOfflineError => ErrorCode == NoNetwork || ErrorCode == AppIsInOfflineMode;

        public ManualLockError(Int32 errorCode)
        {
            ErrorCode = errorCode;
        }
    }
}
