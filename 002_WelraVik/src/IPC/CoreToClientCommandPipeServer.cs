/*
 * Runs a blocking loop over a single pipe instance. It waits for a client, reads one whole
 * message, hands the decoded text to the dispatcher, writes the reply, waits until the client has
 * read it, then disconnects and waits again. The pipe allows one instance in message mode, with
 * security limited to owner and system, so one client is served at a time. The base class's
 * _mPipeStopped flag ends the loop; it is checked before each wait and again after each
 * connection.
 */
using WelraVik.Utils;
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace WelraVik.IPC
{
    /// <summary>
    /// Serves Core's commands to the UI, one connection at a time, as EventPipeServer serves its
    /// events: each complete UTF-16 message is one request, answered with the dispatcher's reply.
    /// </summary>
    internal class CoreToClientCommandPipeServer : PipeServerBase
    {
        /// <summary>
        /// This buffer is 32 KiB, but a longer message is still read whole by the loop below.
        /// </summary>
        private const int InputBufferSize = 0x8000;

        private const int OutputBufferSize = 0x8000;

        private readonly CoreToClientCommandDispatcher _mDispatcher;

        public CoreToClientCommandPipeServer(CoreToClientCommandDispatcher dispatcher)
        {
            _mDispatcher = dispatcher;
        }

        protected override NLog.Logger Logger => LogHelper.GetLogger("CoreToClientCommandPipeServer");

        /// <summary>
        /// Not in the first commit: named like the event pipe, per user.
        /// </summary>
        protected override string PipeName => "com.cysavik.connect.EGDCOMMANDPIPE." + ProcessUtils.CurrentUserSid;

        protected override void RunPipeServer()
        {
            NamedPipeServerStream pipeStream;
            try
            {
                // A failure here ends the server: it logs and returns without retrying.
                pipeStream = new NamedPipeServerStream(PipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.WriteThrough, InputBufferSize, OutputBufferSize, ProcessUtils.CreateOwnerAndSystemOnlyPipeSecurity());
                Logger.Info(LogHelper.CallerMemberName() + ": Pipe server " + PipeName + " was created successfully");
            }
            catch (Exception ex)
            {
                Logger.Error(LogHelper.CallerMemberName() + ": Pipe server " + PipeName + " has failed to create: " + ex.Message);
                return;
            }
            using (pipeStream)
            {
                // This buffer is reused for every read, and each read's bytes are copied into the
                // per-message MemoryStream.
                byte[] inBuffer = new byte[InputBufferSize];
                while (!_mPipeStopped.Value)
                {
                    try
                    {
                        pipeStream.WaitForConnection();
                        // A connection accepted after stop has been flagged is disconnected
                        // without being read.
                        if (!_mPipeStopped.Value)
                        {
                            using (MemoryStream input = new MemoryStream())
                            {
                                do
                                {
                                    // In message mode a message longer than the buffer takes
                                    // several reads and IsMessageComplete stays false until the
                                    // last one, so 40000 bytes arrive as 32768 and then 7232.
                                    int bytesRead = pipeStream.Read(inBuffer, 0, inBuffer.Length);
                                    if (bytesRead > 0)
                                    {
                                        input.Write(inBuffer, 0, bytesRead);
                                        continue;
                                    }
                                    // A zero-byte read means the client has gone; whatever was
                                    // already gathered is still dispatched if it is not empty.
                                    Logger.Warn(LogHelper.CallerMemberName() + ": Pipe closed mid-message (received 0 bytes)");
                                    break;
                                }
                                while (!pipeStream.IsMessageComplete);
                                if (input.Length > 0)
                                {
                                    // Both directions use UTF-16 little-endian (Encoding.Unicode),
                                    // so the client must send and expect that encoding.
                                    string text = Encoding.Unicode.GetString(input.ToArray());
                                    Logger.Info("Command: " + JsonUtils.RedactJson(text));
                                    byte[] outBuffer = Encoding.Unicode.GetBytes(_mDispatcher.Execute(text));
                                    pipeStream.Write(outBuffer, 0, outBuffer.Length);
                                    // This waits until the client has read the reply before the
                                    // Disconnect below, which would otherwise lose unread data.
                                    pipeStream.WaitForPipeDrain();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An error in one exchange is logged and the loop goes on to the
                        // disconnect, so one bad client does not stop the server.
                        Logger.Error(LogHelper.CallerMemberName() + ": I/O error: " + ex.Message);
                    }
                    try
                    {
                        // This runs after every pass, whether it succeeded or failed, to free the
                        // single instance for the next WaitForConnection; if no client is
                        // connected, the error is caught and logged.
                        pipeStream.Disconnect();
                    }
                    catch (Exception ex2)
                    {
                        Logger.Error(LogHelper.CallerMemberName() + ": Error while disconnecting pipe server: " + ex2.Message);
                    }
                }
            }
        }
    }
}
