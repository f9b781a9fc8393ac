using System;
using System.IO.Pipes;
using System.Threading;
using WelraVik.Utils;

namespace WelraVik.IPC
{
    /// <summary>
    /// Runs a pipe server's blocking accept/read loop on a background thread until stopped.
    /// </summary>
    internal abstract class PipeServerBase
    {
        private const int UnblockConnectTimeoutMs = 1000;

        /// <summary>
        /// Read by the loop after each connection; once true, it ends.
        /// </summary>
        protected readonly AtomicBoolean _mPipeStopped = new AtomicBoolean();

        protected abstract NLog.Logger Logger { get; }

        protected abstract string PipeName { get; }

        protected abstract void RunPipeServer();

        public void Start()
        {
            new Thread(RunPipeServer) { IsBackground = true, Name = GetType().Name }.Start();
        }

        /// <summary>
        /// Sets the flag, then connects once so that a pending WaitForConnection returns and the
        /// loop sees it.
        /// </summary>
        public void Stop()
        {
            if (!_mPipeStopped.FalseToTrue())
            {
                return;
            }

            try
            {
                using (var client = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut))
                {
                    client.Connect(UnblockConnectTimeoutMs);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(LogHelper.CallerMemberName() + ": Could not unblock pipe server " + PipeName + ": " + ex.Message);
            }
        }
    }
}
