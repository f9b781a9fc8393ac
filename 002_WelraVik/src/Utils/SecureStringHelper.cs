/*
 * Copies text into a read-only SecureString and back into a managed string; the reverse path goes
 * through an unmanaged buffer that is wiped even when reading it fails.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WelraVik.Utils
{
    /// <summary>
    /// Converts between plain strings and SecureString. Null stays null both ways.
    /// </summary>
    public static class SecureStringHelper
    {
        public static SecureString ConvertToSecureString(string value)
        {
            if (value == null)
            {
                return null;
            }

            var secureString = new SecureString();
            foreach (char c in value)
            {
                secureString.AppendChar(c);
            }
            // Sealed, the returned instance rejects further AppendChar calls with
            // InvalidOperationException.
            secureString.MakeReadOnly();
            return secureString;
        }

        public static string ConvertToUnsecureString(SecureString value)
        {
            if (value == null)
            {
                return null;
            }

            IntPtr unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(value);
                // The managed copy is complete before the finally block wipes the buffer it was
                // read from.
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                // Zeroes the unmanaged copy before freeing it.
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }
    }
}
