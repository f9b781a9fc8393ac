/*
 * Static debug hooks for upload progress data; Conditional("DEBUG") makes the compiler drop every
 * call unless DEBUG is defined, and even then the empty bodies do nothing.
 */
using WelraVik.IPC;
using System.Diagnostics;

namespace WelraVik.Utils
{
    class UpmDebugWindow
    {
        /// <summary>
        /// Private, so no instance can be created from outside.
        /// </summary>
        private UpmDebugWindow()
        {
        }

        [Conditional("DEBUG")]
        public static void UpdateUploadDebugWindow(OnlineUploadProgressDetailsData data)
        {
        }

        [Conditional("DEBUG")]
        public static void UpdateUploadDebugWindow(string driveId, OngoingSyncData data)
        {
        }

        [Conditional("DEBUG")]
        public static void UpdateRemainingBytesToUpload(RemainingBytesToUploadData data)
        {
        }
    }
}
