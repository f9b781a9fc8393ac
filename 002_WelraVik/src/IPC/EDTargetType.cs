/*
 * Bit-flag target types that can be combined; Unknown is zero.
 */
using System;

namespace WelraVik.IPC
{
    [Flags]
    internal enum EDTargetType
    {
        Unknown = 0,
        Unspecified = 1,
        QA = 2,
        Staging = 4,
        Release = 8,
    }
}
