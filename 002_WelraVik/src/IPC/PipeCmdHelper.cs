using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WelraVik.Utils;
using NLog;

namespace WelraVik.IPC
{
    /// <summary>
    /// Client of Core's command pipe for this user, the counterpart of EventPipeServer: one command
    /// goes out as a UTF-16 message and one UTF-16 reply is read back on the same connection.
    /// </summary>
    public static class PipeCmdHelper
    {
        private const string CommandPipePrefix = "com.cysavik.connect.COMMANDPIPE.";

        private const int ConnectTimeoutMs = 5000;

        private const int ReadBufferSize = 0x8000;

        private static readonly TimeSpan DefaultReadTimeout = TimeSpan.FromSeconds(30);

        // Transport return codes, after the Windows error codes of the same meaning.
        private const int PipeNotAvailable = 2;
        private const int AccessDenied = 5;
        private const int BrokenPipe = 109;
        private const int ReadTimedOut = 121;
        private const int Cancelled = 995;

        private static readonly Logger Logger = LogHelper.GetLogger(nameof(PipeCmdHelper));

        /// <summary>
        /// Like the event pipe, the name ends with the user's SID, so each user reaches the Core of
        /// their own session.
        /// </summary>
        internal static string CommandPipeName => CommandPipePrefix + ProcessUtils.CurrentUserSid;

        /// <summary>
        /// A null readTimeout means the default of 30 seconds.
        /// </summary>
        public static Task<ExecuteCommandResponse> ExecuteSingleCommandAsync(string cmd, TimeSpan? readTimeout = null) =>
            ExecuteAsync(cmd, CommandPipeName, readTimeout ?? DefaultReadTimeout, CancellationToken.None);

        /// <summary>
        /// Sends the command to another pipe than Core's, with the default read timeout.
        /// </summary>
        public static Task<ExecuteCommandResponse> ExecuteSingleCommandAsync(string cmd, CancellationToken cancellationToken, string pipeName) =>
            ExecuteAsync(cmd, pipeName, DefaultReadTimeout, cancellationToken);

        /// <summary>
        /// Whether Core's command pipe accepts a connection within timeout milliseconds.
        /// </summary>
        public static bool NamedPipeCreated(int timeout)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(".", CommandPipeName, PipeDirection.InOut))
                {
                    pipe.Connect(timeout);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static async Task<ExecuteCommandResponse> ExecuteAsync(string cmd, string pipeName, TimeSpan readTimeout, CancellationToken cancellationToken)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    await pipe.ConnectAsync(ConnectTimeoutMs, cancellationToken);
                    bool messageMode = TrySetMessageMode(pipe);

                    byte[] request = Encoding.Unicode.GetBytes(cmd);
                    await pipe.WriteAsync(request, 0, request.Length, cancellationToken);
                    await pipe.FlushAsync(cancellationToken);

                    Task<string> reading = ReadReplyAsync(pipe, messageMode);
                    // Disposing the pipe on leaving ends a read still pending after a timeout.
                    if (await Task.WhenAny(reading, Task.Delay(readTimeout, cancellationToken)) != reading)
                    {
                        reading.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
                        cancellationToken.ThrowIfCancellationRequested();
                        return Failure(ReadTimedOut, pipeName, $"no complete reply within {readTimeout}");
                    }

                    string reply = await reading;
                    return reply.Length == 0
                        ? Failure(BrokenPipe, pipeName, "the pipe was closed without a reply")
                        : new ExecuteCommandResponse(0, reply);
                }
            }
            catch (OperationCanceledException)
            {
                return Failure(Cancelled, pipeName, "cancelled");
            }
            catch (TimeoutException)
            {
                return Failure(PipeNotAvailable, pipeName, "could not connect");
            }
            catch (UnauthorizedAccessException ex)
            {
                return Failure(AccessDenied, pipeName, ex.Message);
            }
            catch (Exception ex)
            {
                return Failure(BrokenPipe, pipeName, ex.Message);
            }
        }

        /// <summary>
        /// Where message mode is not supported (Mono on Unix) the pipe carries bytes, and the reply
        /// ends when the server closes the connection.
        /// </summary>
        private static bool TrySetMessageMode(PipeStream pipe)
        {
            try
            {
                pipe.ReadMode = PipeTransmissionMode.Message;
                return true;
            }
            catch (PlatformNotSupportedException)
            {
                return false;
            }
        }

        /// <summary>
        /// A reply larger than the buffer arrives in several reads, appended until the message is
        /// complete.
        /// </summary>
        private static async Task<string> ReadReplyAsync(PipeStream pipe, bool messageMode)
        {
            var buffer = new byte[ReadBufferSize];
            using (var reply = new MemoryStream())
            {
                do
                {
                    int read = await pipe.ReadAsync(buffer, 0, buffer.Length);
                    if (read == 0)
                    {
                        break;
                    }

                    reply.Write(buffer, 0, read);
                }
                while (!messageMode || !pipe.IsMessageComplete);

                return Encoding.Unicode.GetString(reply.ToArray());
            }
        }

        private static ExecuteCommandResponse Failure(int returnCode, string pipeName, string reason)
        {
            string message = $"Pipe {pipeName}: {reason} (transport code {returnCode})";
            Logger.Warn(message);
            return new ExecuteCommandResponse(returnCode, message);
        }
    }
}
