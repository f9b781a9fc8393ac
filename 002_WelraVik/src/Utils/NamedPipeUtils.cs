/*
 * Polls every 250 ms until PipeCmdHelper reports the named pipe as created, and caches a positive
 * answer so later waits return at once. The async wrapper bounds the wait with a timeout and
 * returns false on timeout or error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WelraVik.IPC;

namespace WelraVik.Utils
{
    internal class NamedPipeUtils
    {
        #region Wait For Service
        /// <summary>
        /// Single-slot cache that also serves as the lock; it is only ever set to true, so every
        /// caller polls until the pipe has been seen.
        /// </summary>
        private static readonly bool?[] HaveNamedPipe = new bool?[1];
        private static bool InternalWaitForNamedPipe()
        {
            lock (HaveNamedPipe)
            {
                if (HaveNamedPipe[0] is bool value)
                {
                    return value;
                }

                do
                {
                    Thread.Sleep(250);
                } while (PipeCmdHelper.NamedPipeCreated(0) == false);

                HaveNamedPipe[0] = true;
                return HaveNamedPipe[0].Value;
            }
        }

        public static async Task<bool> WaitForNamedPipe(TimeSpan timeout)
        {
            try
            {
                return await Task.Run(() =>
                {
                    try
                    {
                        // Wait returns false when the timeout elapses, but the polling task keeps
                        // running and keeps holding the lock.
                        return Task.Run(() => InternalWaitForNamedPipe()).Wait(timeout);
                    }
                    catch
                    {
                        return false;
                    }
                });
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
