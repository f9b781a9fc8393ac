/*
 * Runs one CLI command against the core over a duplex pipe. ExecuteAsync builds a request envelope
 * from the options through BuildParams and streams intermediate events to OnEvent. It then passes
 * the final response to HandleResult, which turns it into a process exit code. Timeouts,
 * cancellation and pipe or protocol errors become synthetic "local_error" responses, so those
 * paths still reach HandleResult. JSON mode prints serialized envelopes instead of readable lines.
 * Subclasses can supply the action name and override BuildParams, OnStarted, OnEvent or
 * HandleResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using evvelor.IPC;
using evvelor.Models;

namespace evvelor.Commands
{
    public interface ICliCommand
    {
        string CommandActionName { get; }
        bool IsVerbose { get; }
        bool IsJsonOutput { get; }
        int TimeoutSeconds { get; }
        int CommandTimeoutSeconds { get; }
        string CustomPipeName { get; }
        FluentResults.Result Validate();
        Task<int> ExecuteAsync(DuplexPipeClient client, CancellationToken ct);
    }

    /// <summary>
    /// The options are supplied once at construction, and every ICliCommand property reads straight
    /// from them.
    /// </summary>
    public abstract class CliCommandBase<TOptions> : ICliCommand where TOptions : GlobalOptions
    {
        public abstract string CommandActionName { get; }
        protected TOptions Options { get; }

        protected CliCommandBase(TOptions options)
        {
            Options = options;
        }

        public bool IsVerbose => Options.Verbose;
        public bool IsJsonOutput => Options.JsonOutput;
        public int TimeoutSeconds => Options.TimeoutSeconds;
        public int CommandTimeoutSeconds => Options.CommandTimeoutSeconds;
        public string CustomPipeName => Options.CustomPipeName;

        public virtual FluentResults.Result Validate()
        {
            return Options.Validate();
        }

        /// <summary>
        /// By default the whole options object is sent as the request parameters; subclasses return
        /// a narrower payload.
        /// </summary>
        protected virtual object BuildParams()
        {
            return Options;
        }

        /// <summary>
        /// ExecuteAsync calls this only when JSON output is off.
        /// </summary>
        protected virtual void OnStarted(CommandRequestEnvelope request) { }

        protected virtual void OnEvent(CommandResponseEnvelope evt)
        {
            if (IsJsonOutput)
            {
                Console.WriteLine(JsonConvert.SerializeObject(evt, Formatting.None));
                return;
            }

            // A percent is read only when Data is a JObject. For example, Data {"percent":40} with
            // message "Copying" prints "  -> [Progress 40%] Copying".
            var data = evt.Data as Newtonsoft.Json.Linq.JObject;
            string progress = data?["percent"]?.ToString();
            if (!string.IsNullOrEmpty(progress))
            {
                Console.WriteLine($"  -> [Progress {progress}%] {evt.Message}");
            }
            else
            {
                Console.WriteLine($"  -> {evt.Message}");
            }
        }

        public async Task<int> ExecuteAsync(DuplexPipeClient client, CancellationToken ct)
        {
            var request = CommandRequestEnvelope.Create(CommandActionName, BuildParams());

            Utils.CliLog.Info($"Command '{CommandActionName}' started. request_id={request.RequestId} session_id={request.SessionId} command_timeout={Options.CommandTimeoutSeconds}s");
            // This is skipped in JSON mode so that standard output carries only JSON lines.
            if (!IsJsonOutput) OnStarted(request);

            CommandResponseEnvelope response;
            bool localTimedOut = false;
            try
            {
                // CancelAfter accepts at most Int32.MaxValue milliseconds, and 2147483 s is
                // 2147483000 ms, the largest whole second count that fits. Returning here skips
                // HandleResult and the "finished" log.
                if (Options.CommandTimeoutSeconds < 0 || Options.CommandTimeoutSeconds > 2147483)
                {
                    return Utils.ExitCodes.INVALID_ARGUMENTS;
                }

                using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(ct))
                {
                    // Zero means no local limit, so only the caller's token can cancel.
                    if (Options.CommandTimeoutSeconds > 0)
                    {
                        linkedCts.CancelAfter(TimeSpan.FromSeconds(Options.CommandTimeoutSeconds));
                    }

                    try
                    {
                        response = await client.ExecuteCommandAndStreamAsync(request, OnEvent, linkedCts.Token).ConfigureAwait(false);
                    }
                    finally
                    {
                        // This is set in finally so it holds even when the call throws. It is true
                        // only when the CancelAfter timer fired rather than the caller's token.
                        localTimedOut = linkedCts.IsCancellationRequested && !ct.IsCancellationRequested;
                    }
                }
            }
            catch (TimeoutException)
            {
                // The exit code is CANCELLED if the caller cancelled, otherwise TIMEOUT.
                response = new CommandResponseEnvelope
                {
                    RequestId = request.RequestId,
                    SessionId = request.SessionId,
                    Type = "local_error",
                    Status = "failed",
                    ErrorCode = ct.IsCancellationRequested ? Utils.ExitCodes.CANCELLED : Utils.ExitCodes.TIMEOUT,
                    Message = "Cancellation requested; outcome unconfirmed. The operation may have completed."
                };
            }
            catch (OperationCanceledException)
            {
                // This uses the same mapping as the timeout case: the caller's cancellation gives
                // CANCELLED, anything else gives TIMEOUT.
                response = new CommandResponseEnvelope
                {
                    RequestId = request.RequestId,
                    SessionId = request.SessionId,
                    Type = "local_error",
                    Status = "failed",
                    ErrorCode = ct.IsCancellationRequested ? Utils.ExitCodes.CANCELLED : Utils.ExitCodes.TIMEOUT,
                    Message = "Request interrupted; outcome unconfirmed."
                };
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is System.IO.InvalidDataException || ex is InvalidOperationException)
            {
                // These errors map to CANCELLED if the caller cancelled, TIMEOUT if the local
                // timer fired, and GENERIC_ERROR otherwise. Any other exception type propagates
                // out of ExecuteAsync.
                response = new CommandResponseEnvelope
                {
                    RequestId = request.RequestId,
                    SessionId = request.SessionId,
                    Type = "local_error",
                    Status = "failed",
                    ErrorCode = ct.IsCancellationRequested
                        ? Utils.ExitCodes.CANCELLED
                        : (localTimedOut ? Utils.ExitCodes.TIMEOUT : Utils.ExitCodes.GENERIC_ERROR),
                    Message = "Core communication failed; outcome unconfirmed."
                };
            }

            // A success is logged at Info level and anything else at Warn level.
            var outcome = $"Command '{CommandActionName}' finished. type={response.Type} status={response.Status} error_code={response.ErrorCode} request_id={response.RequestId} session_id={response.SessionId}";
            if (response.IsSuccess)
                Utils.CliLog.Info(outcome);
            else
                Utils.CliLog.Warn(outcome);

            return HandleResult(response);
        }

        protected virtual int HandleResult(CommandResponseEnvelope response)
        {
            // In JSON mode the final envelope is printed once, and the exit-code rules below still
            // apply.
            if (IsJsonOutput) Console.WriteLine(JsonConvert.SerializeObject(response, Formatting.None));

            // Cancellation is checked before success, so a cancelled response never returns
            // SUCCESS.
            if (response.IsCancelled)
            {
                if (!IsJsonOutput) Console.WriteLine("CANCELLED: " + response.Message);
                return Utils.ExitCodes.CANCELLED;
            }

            if (response.IsSuccess)
            {
                if (!IsJsonOutput) Console.WriteLine("SUCCESS: " + response.Message);
                return Utils.ExitCodes.SUCCESS;
            }
            else
            {
                if (!IsJsonOutput) Console.Error.WriteLine($"FAILED: {response.Message} (Error Code: {response.ErrorCode})");

                // Only codes from 1 to 7 pass through unchanged. For example, ErrorCode 4 returns
                // NOT_FOUND, while 42 or 0 on a failed response returns GENERIC_ERROR.
                if (response.ErrorCode >= Utils.ExitCodes.GENERIC_ERROR && response.ErrorCode <= Utils.ExitCodes.CANCELLED)
                {
                    return response.ErrorCode;
                }
                return Utils.ExitCodes.GENERIC_ERROR;
            }
        }
    }

    /// <summary>
    /// This command's action name is given at runtime, and it otherwise uses every default from the
    /// base class.
    /// </summary>
    public sealed class SimpleCliCommand<TOptions> : CliCommandBase<TOptions> where TOptions : GlobalOptions
    {
        private readonly string _actionName;

        public SimpleCliCommand(TOptions options, string actionName) : base(options)
        {
            _actionName = actionName;
        }

        public override string CommandActionName => _actionName;
    }
}
