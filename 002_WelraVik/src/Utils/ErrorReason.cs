/*
 * Lists internal error reasons. Missing comes first, so it is the zero default.
 */
namespace WelraVik.Utils
{
    internal enum ErrorReason
    {
        Missing,
        Invalid,
        Failed
    }

}
