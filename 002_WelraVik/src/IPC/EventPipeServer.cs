/*
 * Runs a single-instance named pipe, named with the current user's SID, that takes UTF-16 event
 * messages from one client at a time. Each message is gathered chunk by chunk until the pipe
 * reports it complete. It is then logged in redacted form, passed to PipeEventManager.ExecuteEvent
 * and answered with a two-byte reply. After every connection, whether it worked or failed, the
 * server disconnects and waits again until the base class's stop flag is set.
 */
using WelraVik.Utils;
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace WelraVik.IPC
{
    internal class EventPipeServer : PipeServerBase
    {
        /// <summary>
        /// Read chunk size and the pipe's inbound buffer size; longer messages are assembled from
        /// several reads.
        /// </summary>
        private const int InputBufferSize = 0x8000;

        /// <summary>
        /// Matches the UTF-16 "0" reply, which encodes to exactly two bytes.
        /// </summary>
        private const int OutputBufferSize = 2;

        protected override NLog.Logger Logger => LogHelper.GetLogger("EventPipeServer");

        protected override string PipeName => "com.cysavik.connect.EGDEVENTPIPE." + ProcessUtils.CurrentUserSid;

        protected override void RunPipeServer()
        {
            NamedPipeServerStream pipeStream;
            try
            {
                // Message mode makes each client write arrive as one discrete message, and the
                // instance count of 1 lets only one client connect at a time.
                pipeStream = new NamedPipeServerStream(PipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.WriteThrough, InputBufferSize, 2, ProcessUtils.CreateOwnerAndSystemOnlyPipeSecurity());
                Logger.Info(LogHelper.CallerMemberName() + ": Pipe server " + PipeName + " was created successfully");
            }
            catch (Exception ex)
            {
                Logger.Error(LogHelper.CallerMemberName() + ": Pipe server " + PipeName + " has failed to create: " + ex.Message);
                return;
            }
            using (pipeStream)
            {
                byte[] inBuffer;
                byte[] outBuffer;
                try
                {
                    inBuffer = new byte[InputBufferSize];
                    // UTF-16 "0" is the two bytes 0x30 0x00, the fixed reply sent after each
                    // handled event.
                    outBuffer = Encoding.Unicode.GetBytes("0".ToCharArray());
                }
                catch (Exception ex2)
                {
                    Logger.Error(LogHelper.CallerMemberName() + ": In/out buffer has failed to create: " + ex2.Message);
                    return;
                }
                while (!_mPipeStopped.Value)
                {
                    try
                    {
                        pipeStream.WaitForConnection();
                        // Checked again once a connection arrives, so a connection accepted after
                        // the stop flag is set is not processed.
                        if (!_mPipeStopped.Value)
                        {
                            using (MemoryStream input = new MemoryStream())
                            {
                                // For example, a 0x9000-byte message takes a 0x8000-byte read and
                                // then a 0x1000-byte read before IsMessageComplete becomes true.
                                do
                                {
                                    int bytesRead = pipeStream.Read(inBuffer, 0, inBuffer.Length);
                                    if (bytesRead > 0)
                                    {
                                        input.Write(inBuffer, 0, bytesRead);
                                        continue;
                                    }
                                    // A zero-byte read means the client went away mid-message; any
                                    // bytes already gathered are still handled below.
                                    Logger.Warn(LogHelper.CallerMemberName() + ": Pipe closed mid-message (received 0 bytes)");
                                    break;
                                }
                                while (!pipeStream.IsMessageComplete);
                                if (input.Length > 0)
                                {
                                    string text = Encoding.Unicode.GetString(input.ToArray());
                                    Logger.Info("Event: " + JsonUtils.RedactJson(text));
                                    PipeEventManager.ExecuteEvent(text);
                                    // The reply is written only if ExecuteEvent returns normally;
                                    // if it throws, the client gets no reply.
                                    pipeStream.Write(outBuffer, 0, outBuffer.Length);
                                    pipeStream.WaitForPipeDrain();
                                }
                            }
                        }
                    }
                    catch (CommandNotFoundException ex3)
                    {
                        // Unknown events are logged with the full text redacted and then skipped,
                        // and the loop goes on to the next client.
                        Logger.Error(LogHelper.CallerMemberName() + ":Event \"" + ex3.CommandName + "\" is unknown, the request will be skipped. Full event: " + JsonUtils.RedactJson(ex3.FullCommand));
                    }
                    catch (Exception ex4)
                    {
                        Logger.Error(LogHelper.CallerMemberName() + ": I/O error: " + ex4.Message);
                    }
                    try
                    {
                        // Runs after success and failure alike, freeing the single instance so the
                        // next WaitForConnection can accept a client.
                        pipeStream.Disconnect();
                    }
                    catch (Exception ex5)
                    {
                        Logger.Error(LogHelper.CallerMemberName() + ": Error while disconnecting pipe server: " + ex5.Message);
                    }
                }
            }
        }
    }
}
