/*
 * Client side of a length-prefixed JSON command channel over a local named pipe. ConnectAsync
 * opens the pipe and then uses Win32 calls to check that the serving process runs as the same user
 * and in the same logon session; only after that are WriteFrameAsync and ReadFrameAsync used. Each
 * frame is a 4-byte length in the machine's byte order, followed by 1 to 16,777,216 bytes of
 * UTF-8. ExecuteCommandAndStreamAsync sends one request, passes "running" events to a callback and
 * returns the validated final result. On caller cancellation it sends an in-band cancel frame,
 * waits a bounded time for the outcome and tears the pipe down if none arrives.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using evvelor.Models;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;

namespace evvelor.IPC
{
    public class DuplexPipeClient : IDisposable
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetNamedPipeServerProcessId(Microsoft.Win32.SafeHandles.SafePipeHandle pipe, out uint serverProcessId);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(uint desiredAccess, bool inheritHandle, uint processId);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
        [DllImport("kernel32.dll")]
        private static extern bool ProcessIdToSessionId(uint processId, out uint sessionId);
        /// <summary>
        /// Only query rights are requested: limited process information to reach the token, then
        /// token query to build an identity from it.
        /// </summary>
        private const uint ProcessQueryLimitedInformation = 0x1000;
        private const uint TokenQuery = 0x0008;

        private readonly string _pipeName;
        /// <summary>
        /// Serialises writers so that a length header and its payload are never interleaved with
        /// another frame's bytes. Reads are not guarded by this lock.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _writeLock = new System.Threading.SemaphoreSlim(1, 1);
        private NamedPipeClientStream _pipeStream;
        private bool _isDisposed;

        public bool IsConnected => _pipeStream != null && _pipeStream.IsConnected;

        public DuplexPipeClient(string pipeName = null)
        {
            // Without an explicit name, the per-user default pipe name is used.
            _pipeName = pipeName ?? PipeSecurityUtils.GetDefaultCommandPipeName();
        }

        public async Task<bool> ConnectAsync(int timeoutMs, System.Threading.CancellationToken ct)
        {
            Trace.WriteLine($"[DuplexPipeClient] Connecting to pipe '{_pipeName}' (Timeout: {timeoutMs}ms)...");

            // Identification level lets the server learn the client's identity without acting as
            // it.
            _pipeStream = new NamedPipeClientStream(
                ".",
                _pipeName,
                PipeDirection.InOut,
                PipeOptions.Asynchronous,
                TokenImpersonationLevel.Identification);

            using (var linkedCts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(ct))
            {
                // The timeout and the caller's token are merged here; the catch clauses tell them
                // apart by checking whether the caller's own token fired.
                linkedCts.CancelAfter(timeoutMs);

                try
                {
                    await _pipeStream.ConnectAsync(linkedCts.Token).ConfigureAwait(false);
                    // The server is checked before any data is sent, so a request never reaches a
                    // pipe served by another user or session.
                    VerifyServer();
                    Trace.WriteLine($"[DuplexPipeClient] Successfully connected to pipe '{_pipeName}' in DUPLEX mode.");
                    return true;
                }
                catch (OperationCanceledException) when (!ct.IsCancellationRequested)
                {
                    // Reached only when the timer cancelled the linked source, so the caller gets
                    // a TimeoutException. A cancellation by the caller falls to the general catch
                    // and is rethrown unchanged.
                    Trace.WriteLine($"[DuplexPipeClient] Connection to pipe timed out after {timeoutMs}ms.");
                    throw new TimeoutException($"Timed out connecting to CysavikDrive background service on '{_pipeName}'. Is CysavikDrive running?");
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"[DuplexPipeClient] Connect failed: {ex.Message}");
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the server's process id from the pipe handle. If that lookup fails, or the process
        /// fails the ownership test, the stream is disposed and UntrustedPipeServerException is
        /// thrown.
        /// </summary>
        private void VerifyServer()
        {
            if (!GetNamedPipeServerProcessId(_pipeStream.SafePipeHandle, out var pid) ||
                !IsOwnedByCurrentUserSession(pid))
            {
                _pipeStream.Dispose();
                throw new UntrustedPipeServerException();
            }
        }

        /// <summary>
        /// Returns true only when the process token has the same user key as this process and both
        /// processes report the same session id. Every failing step gives false: the process can't
        /// be opened, the token can't be read, a session lookup fails, or an exception is thrown.
        /// The finally block closes whichever handles were opened.
        /// </summary>
        public static bool IsOwnedByCurrentUserSession(uint processId)
        {
            var processHandle = IntPtr.Zero;
            var tokenHandle = IntPtr.Zero;
            try
            {
                processHandle = OpenProcess(ProcessQueryLimitedInformation, false, processId);
                if (processHandle == IntPtr.Zero || !OpenProcessToken(processHandle, TokenQuery, out tokenHandle))
                {
                    return false;
                }
                using (var identity = new WindowsIdentity(tokenHandle))
                {
                    if (PipeSecurityUtils.UserKey(identity) != PipeSecurityUtils.UserKey(PipeSecurityUtils.WinIdentity))
                    {
                        return false;
                    }
                }
                // Matching the user is not enough on its own: the same account signed in to a
                // different session fails here.
                return ProcessIdToSessionId(processId, out uint sessionId) &&
                       ProcessIdToSessionId((uint)Process.GetCurrentProcess().Id, out uint currentSessionId) &&
                       sessionId == currentSessionId;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (tokenHandle != IntPtr.Zero)
                {
                    CloseHandle(tokenHandle);
                }
                if (processHandle != IntPtr.Zero)
                {
                    CloseHandle(processHandle);
                }
            }
        }

        public async Task WriteFrameAsync(string jsonPayload, System.Threading.CancellationToken ct)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Pipe is not connected.");
            }

            var payloadBytes = Encoding.UTF8.GetBytes(jsonPayload);
            // The size is checked before taking the lock, so a rejected payload never holds up
            // other writers. An empty string is rejected too, because the reader treats a length
            // of 0 as invalid.
            if (payloadBytes.Length == 0 || payloadBytes.Length > 16777216)
            {
                throw new InvalidDataException("Outgoing frame exceeds the supported size.");
            }
            // BitConverter uses the machine's byte order. On a little-endian machine, a 300-byte
            // payload gets the header 2C 01 00 00.
            var lengthBytes = BitConverter.GetBytes(payloadBytes.Length);

            await _writeLock.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                await _pipeStream.WriteAsync(lengthBytes, 0, 4, ct).ConfigureAwait(false);
                await _pipeStream.WriteAsync(payloadBytes, 0, payloadBytes.Length, ct).ConfigureAwait(false);
                // Flushing pushes the whole frame to the server before the lock is released.
                await _pipeStream.FlushAsync(ct).ConfigureAwait(false);
                Trace.WriteLine($"[DuplexPipeClient] Sent frame ({payloadBytes.Length} bytes).");
            }
            finally
            {
                _writeLock.Release();
            }
        }

        /// <summary>
        /// Returns null only when the pipe closes cleanly before any header byte arrives. A close
        /// partway through a header or a payload throws EndOfStreamException.
        /// </summary>
        public async Task<string> ReadFrameAsync(System.Threading.CancellationToken ct)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Pipe is not connected.");
            }

            var headerBuffer = new byte[4];
            int headerBytesRead = 0;
            // ReadAsync may return fewer bytes than requested, so the header and the payload are
            // each filled in a loop.
            while (headerBytesRead < 4)
            {
                int read = await _pipeStream.ReadAsync(headerBuffer, headerBytesRead, 4 - headerBytesRead, ct).ConfigureAwait(false);
                if (read == 0)
                {
                    if (headerBytesRead == 0)
                    {
                        return null;
                    }
                    throw new EndOfStreamException("Pipe stream disconnected unexpectedly while reading frame header.");
                }
                headerBytesRead += read;
            }

            int payloadLength = BitConverter.ToInt32(headerBuffer, 0);
            // Non-positive or oversized lengths are rejected before any buffer is allocated. For
            // example, header bytes FF FF FF FF read as -1 and throw here.
            if (payloadLength <= 0 || payloadLength > 16777216)
            {
                throw new InvalidDataException($"Invalid frame payload length received: {payloadLength}");
            }

            var payloadBuffer = new byte[payloadLength];
            int totalBytesRead = 0;
            while (totalBytesRead < payloadLength)
            {
                int read = await _pipeStream.ReadAsync(payloadBuffer, totalBytesRead, payloadLength - totalBytesRead, ct).ConfigureAwait(false);
                if (read == 0)
                {
                    throw new EndOfStreamException("Pipe stream closed before complete payload was received.");
                }
                totalBytesRead += read;
            }

            string jsonResponse;
            try
            {
                // The strict decoder throws on invalid byte sequences instead of substituting
                // replacement characters; that failure is reported as InvalidDataException.
                jsonResponse = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: true)
                    .GetString(payloadBuffer, 0, payloadLength);
            }
            catch (DecoderFallbackException)
            {
                throw new InvalidDataException("Core returned invalid UTF-8.");
            }
            Trace.WriteLine($"[DuplexPipeClient] Received frame ({payloadLength} bytes).");
            return jsonResponse;
        }

        /// <summary>
        /// Sends one request and returns its final result, calling onEventReceived for each
        /// progress event received before it. The write and the read are given no token.
        /// Cancellation is observed instead by racing them against a task that ct's registration
        /// completes, so a cancel never stops a frame in the middle; the code decides what to do
        /// with the stream.
        /// </summary>
        public async Task<CommandResponseEnvelope> ExecuteCommandAndStreamAsync(
            CommandRequestEnvelope request,
            Action<CommandResponseEnvelope> onEventReceived,
            System.Threading.CancellationToken ct)
        {
            var reqJson = JsonConvert.SerializeObject(request, Formatting.None);
            ct.ThrowIfCancellationRequested();

            // RunContinuationsAsynchronously keeps awaiting continuations from running inline on
            // the thread that cancels ct.
            var cancellation = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            using (ct.Register(() => cancellation.TrySetResult(true)))
            {
                var writeTask = WriteFrameAsync(reqJson, System.Threading.CancellationToken.None);
                if (await Task.WhenAny(writeTask, cancellation.Task).ConfigureAwait(false) != writeTask)
                {
                    // When cancellation wins the first race, the write still gets 3 seconds to
                    // finish. After that, the stream is disposed to unblock the write, its fault
                    // is swallowed and OperationCanceledException is thrown. A write that finishes
                    // in time means the request reached the server, so its response is still read.
                    if (await Task.WhenAny(writeTask, Task.Delay(TimeSpan.FromSeconds(3))).ConfigureAwait(false) != writeTask)
                    {
                        _pipeStream.Dispose();
                        try { await writeTask.ConfigureAwait(false); } catch { }
                        throw new OperationCanceledException(ct);
                    }
                }
                await writeTask.ConfigureAwait(false);

                // Reading also runs without a token, so it keeps consuming frames while the cancel
                // frame goes out.
                var responseTask = ReadResponseAsync(request, onEventReceived);
                if (await Task.WhenAny(responseTask, cancellation.Task).ConfigureAwait(false) == responseTask)
                {
                    return await responseTask.ConfigureAwait(false);
                }

                // After cancellation, a cancel frame is sent and the server has 3 seconds to
                // report. A result that arrives in time is returned as usual, whether it is
                // success, failed or cancelled with code 7.
                var cancelTask = SendCancelAsync(request.RequestId, request.SessionId);
                var outcomeDeadline = Task.Delay(TimeSpan.FromSeconds(3));
                if (await Task.WhenAny(responseTask, outcomeDeadline).ConfigureAwait(false) == responseTask)
                {
                    await cancelTask.ConfigureAwait(false);
                    return await responseTask.ConfigureAwait(false);
                }

                // With no outcome in time, disposing the stream ends the pending read, whose
                // exception is swallowed. The caller gets a TimeoutException because the command's
                // real outcome is unknown.
                _pipeStream.Dispose();
                try { await responseTask.ConfigureAwait(false); } catch { }
                await cancelTask.ConfigureAwait(false);
                throw new TimeoutException("Cancellation was requested, but Core did not confirm the outcome.");
            }
        }

        /// <summary>
        /// Reads frames until a final result arrives. Each frame must pass structural checks on the
        /// raw JSON and match the request and session ids. It must then be either a running event
        /// or a consistent final result. Any violation throws InvalidDataException and ends the
        /// exchange.
        /// </summary>
        private async Task<CommandResponseEnvelope> ReadResponseAsync(
            CommandRequestEnvelope request,
            Action<CommandResponseEnvelope> onEventReceived)
        {
            while (true)
            {
                var resJson = await ReadFrameAsync(System.Threading.CancellationToken.None).ConfigureAwait(false);
                if (resJson == null)
                {
                    throw new EndOfStreamException("Server closed the connection before sending final result.");
                }

                CommandResponseEnvelope response;
                try
                {
                    var envelope = JObject.Parse(resJson);
                    // Checked on the raw JObject before mapping: type and status must be strings,
                    // error_code must be an integer when present, and a type of "result" in any
                    // letter case must carry error_code. For example,
                    // {"type":"result","status":"success"} is rejected.
                    if (envelope["type"]?.Type != JTokenType.String ||
                        envelope["status"]?.Type != JTokenType.String ||
                        ((envelope["error_code"] != null && envelope["error_code"].Type != JTokenType.Integer) ||
                         (string.Equals((string)envelope["type"], "result", StringComparison.OrdinalIgnoreCase) && envelope["error_code"] == null)))
                    {
                        throw new InvalidDataException("Response is missing required envelope fields.");
                    }
                    response = envelope.ToObject<CommandResponseEnvelope>();
                }
                catch (JsonException)
                {
                    throw new InvalidDataException("Core returned malformed JSON.");
                }

                // A frame for another request or session is not skipped; it is treated as a
                // protocol error.
                if (response.RequestId != request.RequestId || response.SessionId != request.SessionId)
                {
                    throw new InvalidDataException("Core response IDs do not match the active command.");
                }

                if (response.IsEvent)
                {
                    if (response.Status != "running")
                    {
                        throw new InvalidDataException("Core returned an invalid event status.");
                    }
                    onEventReceived?.Invoke(response);
                    continue;
                }

                if (!response.IsFinalResult)
                {
                    throw new InvalidDataException("Unknown Core response type.");
                }

                // The accepted combinations are success with code 0, failed with any non-zero
                // code, and cancelled with code 7. For example, failed with 0 and cancelled with 3
                // are both rejected.
                if (response.Status != "success" &&
                    response.Status != "failed" &&
                    response.Status != "cancelled" ||
                    response.Status == "success" && response.ErrorCode != 0 ||
                    response.Status == "failed" && response.ErrorCode == 0 ||
                    response.Status == "cancelled" && response.ErrorCode != 7)
                {
                    throw new InvalidDataException("Core returned an inconsistent result.");
                }

                return response;
            }
        }

        /// <summary>
        /// Best effort: every exception is logged and swallowed, so callers can await this without
        /// a try block. The frame goes through the write lock, so it waits behind any write already
        /// in progress.
        /// </summary>
        public async Task SendCancelAsync(string requestId, string sessionId)
        {
            try
            {
                var cancelEnvelope = new CancelRequestEnvelope
                {
                    RequestId = requestId,
                    SessionId = sessionId
                };

                var reqJson = JsonConvert.SerializeObject(cancelEnvelope, Formatting.None);
                Trace.WriteLine($"[DuplexPipeClient] Sending in-band CANCEL frame for session '{sessionId}', request '{requestId}'...");

                // After 3 seconds the token both cancels the lock wait and disposes the stream.
                // Disposing the stream also breaks any pending read in
                // ExecuteCommandAndStreamAsync.
                using (var cancelCts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(3)))
                using (cancelCts.Token.Register(() => _pipeStream?.Dispose()))
                {
                    await WriteFrameAsync(reqJson, cancelCts.Token).ConfigureAwait(false);
                }
                Trace.WriteLine("[DuplexPipeClient] Cancel frame sent successfully.");
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"[DuplexPipeClient] Failed to send cancel frame: {ex.Message}");
            }
        }

        public void Dispose()
        {
            // The flag makes repeated Dispose calls do nothing. Errors from disposing the stream
            // are ignored so the lock is still disposed.
            if (!_isDisposed)
            {
                _isDisposed = true;
                try
                {
                    _pipeStream?.Dispose();
                }
                catch {}
                _writeLock.Dispose();
            }
        }
    }

    public sealed class UntrustedPipeServerException : Exception
    {
        public UntrustedPipeServerException()
            : base("The pipe is not served by a process of the current user and session.")
        {
        }
    }

    /// <summary>
    /// The current identity is fetched once and cached in a static field. CurrentUserSid falls back
    /// to a fixed placeholder when no key is available, so a pipe name can still be built.
    /// </summary>
    public static class PipeSecurityUtils
    {
        private static WindowsIdentity _cachedIdentity;

        public static WindowsIdentity WinIdentity => _cachedIdentity ?? (_cachedIdentity = WindowsIdentity.GetCurrent());

        public static string CurrentUserSid => UserKey(WinIdentity) ?? "UNKNOWN_SID";

        /// <summary>
        /// The user's SID; where the runtime has no SIDs (Mono on Linux throws
        /// NotImplementedException), the identity's name.
        /// </summary>
        internal static string UserKey(WindowsIdentity identity)
        {
            try { return identity.User?.Value; }
            catch (NotImplementedException) { return identity.Name; }
        }

        public static string GetDefaultCommandPipeName()
        {
            // The user key is embedded in the name, which gives each user a separate pipe; for
            // example, SID S-1-5-21-1-2-3-1001 sits between the fixed prefix and the ".v1" suffix.
            return $"egnytedrivepipeCMD{CurrentUserSid}.v1";
        }
    }
}
