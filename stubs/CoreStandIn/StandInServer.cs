// Stand-in for the Cysavik Drive sync service ("Core"), which is not in this repository: serves the
// CLI's command pipe as evvelor's DuplexPipeClient and CommandEnvelope speak it. Frames are a 4-byte
// length in machine byte order and UTF-8 JSON; a request is answered by running/progress events and
// one result that echo its request_id and session_id; a cancel frame ends the running request as
// cancelled (7).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using evvelor.Models;
using evvelor.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CoreStandIn
{
    public sealed class StandInServer
    {
        private readonly string _pipeName;
        private readonly string _statePath;
        private readonly CoreCommands _commands;
        private readonly List<string> _activity = new List<string>();
        private readonly object _stateLock = new object();
        private readonly TextWriter _log;
        private CoreState _state;

        /// <summary>Each handled request is written as a line to <c>log</c>.</summary>
        public StandInServer(string pipeName, string statePath, TimeSpan step, TextWriter log)
        {
            _log = log;
            _pipeName = pipeName;
            _statePath = statePath;
            _state = CoreState.Load(statePath);
            _commands = new CoreCommands(step, () => { lock (_activity) return _activity.ToList(); });
        }

        /// <summary>Raised with each request as it arrives, before it is handled.</summary>
        public event Action<JObject> Received;

        /// <summary>
        /// Serves one client after another until the token fires. The next pipe instance is
        /// created before a client is served, so a client never finds the pipe missing.
        /// </summary>
        public async Task RunAsync(CancellationToken stop)
        {
            var clients = new List<Task>();
            var next = CreatePipe();
            try
            {
                while (!stop.IsCancellationRequested)
                {
                    var pipe = next;
                    var waiting = pipe.WaitForConnectionAsync(stop);
                    var stopped = Task.Delay(Timeout.Infinite, stop);
                    if (await Task.WhenAny(waiting, stopped).ConfigureAwait(false) == stopped)
                    {
                        break;
                    }
                    await waiting.ConfigureAwait(false);
                    next = CreatePipe();
                    clients.RemoveAll(client => client.IsCompleted);
                    clients.Add(Task.Run(() => ServeClientAsync(pipe, stop)));
                }
            }
            finally
            {
                next.Dispose();
                await Task.WhenAll(clients).ConfigureAwait(false);
            }
        }

        private NamedPipeServerStream CreatePipe() =>
            new NamedPipeServerStream(_pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

        private async Task ServeClientAsync(NamedPipeServerStream pipe, CancellationToken stop)
        {
            using (pipe)
            using (stop.Register(pipe.Dispose))
            {
                try
                {
                    // The next frame is always being read, so a cancel frame is seen while a
                    // request runs.
                    var reading = ReadFrameAsync(pipe);
                    string frame;
                    while ((frame = await reading.ConfigureAwait(false)) != null)
                    {
                        reading = ReadFrameAsync(pipe);
                        var request = JObject.Parse(frame);
                        if ((string)request["command"] == "cancel")
                        {
                            continue;
                        }
                        using (var running = CancellationTokenSource.CreateLinkedTokenSource(stop))
                        {
                            var work = HandleAsync(pipe, request, running.Token);
                            while (await Task.WhenAny(work, reading).ConfigureAwait(false) != work)
                            {
                                var next = await reading.ConfigureAwait(false);
                                if (next == null)
                                {
                                    running.Cancel();
                                    break;
                                }
                                reading = ReadFrameAsync(pipe);
                                var cancel = JObject.Parse(next);
                                if ((string)cancel["command"] == "cancel" &&
                                    (string)cancel["request_id"] == (string)request["request_id"] &&
                                    (string)cancel["session_id"] == (string)request["session_id"])
                                {
                                    running.Cancel();
                                }
                            }
                            await work.ConfigureAwait(false);
                        }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is JsonException || ex is InvalidDataException)
                {
                    Log($"connection closed: {ex.Message}");
                }
            }
        }

        private async Task HandleAsync(Stream pipe, JObject request, CancellationToken ct)
        {
            Received?.Invoke(request);
            var command = (string)request["command"];
            Outcome outcome;
            if ((string)request["protocol_version"] != "1.0")
            {
                outcome = Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, $"Protocol version '{request["protocol_version"]}' is not supported.");
            }
            else
            {
                CoreState working;
                lock (_stateLock) working = _state.Clone();
                try
                {
                    outcome = await _commands.RunAsync(request, working,
                        (message, percent) => WriteAsync(pipe, Envelope(request, percent == null ? "event" : "progress", "running", 0, message,
                            percent == null ? null : new JObject { ["percent"] = percent })), ct).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    outcome = new Outcome { Status = "cancelled", Code = ExitCodes.CANCELLED, Message = $"'{command}' was cancelled; nothing changed." };
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    outcome = Outcome.Fail(ExitCodes.GENERIC_ERROR, $"'{command}' failed: {ex.Message}");
                }
                if (outcome.Keep)
                {
                    // Saved before the result is sent, so a client that has its answer also finds
                    // the change in the state file.
                    lock (_stateLock)
                    {
                        _state = working;
                        _state.Save(_statePath);
                    }
                }
            }
            Log($"{command}: {outcome.Status} {outcome.Code} {outcome.Message}");
            await WriteAsync(pipe, Envelope(request, "result", outcome.Status, outcome.Code, outcome.Message, outcome.Data)).ConfigureAwait(false);
        }

        private static CommandResponseEnvelope Envelope(JObject request, string type, string status, int code, string message, JToken data) =>
            new CommandResponseEnvelope
            {
                RequestId = (string)request["request_id"],
                SessionId = (string)request["session_id"],
                Type = type,
                Status = status,
                ErrorCode = code,
                Message = message,
                Data = data
            };

        private void Log(string line)
        {
            lock (_activity) _activity.Add($"{DateTime.UtcNow:O} {line}");
            _log.WriteLine(line);
        }

        private static async Task WriteAsync(Stream pipe, CommandResponseEnvelope envelope)
        {
            var payload = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(envelope, Formatting.None));
            var frame = BitConverter.GetBytes(payload.Length).Concat(payload).ToArray();
            await pipe.WriteAsync(frame, 0, frame.Length).ConfigureAwait(false);
            await pipe.FlushAsync().ConfigureAwait(false);
        }

        /// <summary>Null at a clean end of stream before a frame.</summary>
        private static async Task<string> ReadFrameAsync(Stream pipe)
        {
            var header = await ReadExactlyAsync(pipe, 4, allowEnd: true).ConfigureAwait(false);
            if (header == null)
            {
                return null;
            }
            var length = BitConverter.ToInt32(header, 0);
            if (length <= 0 || length > 16777216)
            {
                throw new InvalidDataException($"Invalid frame length {length}.");
            }
            return Encoding.UTF8.GetString(await ReadExactlyAsync(pipe, length, allowEnd: false).ConfigureAwait(false));
        }

        private static async Task<byte[]> ReadExactlyAsync(Stream pipe, int count, bool allowEnd)
        {
            var buffer = new byte[count];
            for (int read = 0, got; read < count; read += got)
            {
                got = await pipe.ReadAsync(buffer, read, count - read).ConfigureAwait(false);
                if (got == 0)
                {
                    if (allowEnd && read == 0) return null;
                    throw new EndOfStreamException("The client closed the pipe within a frame.");
                }
            }
            return buffer;
        }
    }
}
