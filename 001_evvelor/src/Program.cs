/*
 * Entry point of the command-line client. It parses arguments into one of the registered options
 * types, builds the matching command, checks that command's timeouts and its own validation,
 * connects to the pipe and runs the command over it. Every failure before execution becomes an
 * exit code through ReportLocalError. Ctrl+C is turned into a cancellation token that flows
 * through both connect and execute. Besides the command's own result, exit codes here are 0, 1, 2,
 * 5 and 7.
 */
#define TRACE
using evvelor.Commands;
using evvelor.IPC;
using evvelor.Models;
using evvelor.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace evvelor
{
    public class Program
    {
        /// <summary>
        /// Pairs an options type with the factory that turns a parsed instance of that type into a
        /// command.
        /// </summary>
        private sealed class CommandRegistration
        {
            public CommandRegistration(Type optionsType, Func<object, ICliCommand> factory)
            {
                OptionsType = optionsType;
                Factory = factory;
            }

            public Type OptionsType { get; }
            public Func<object, ICliCommand> Factory { get; }
        }

        /// <summary>
        /// Wraps a typed factory so the table can hold every entry as an object-taking delegate.
        /// The cast cannot fail because CreateCommand only calls the delegate with an instance
        /// whose exact type is TOptions.
        /// </summary>
        private static CommandRegistration Register<TOptions>(Func<TOptions, ICliCommand> factory)
            where TOptions : GlobalOptions
        {
            return new CommandRegistration(typeof(TOptions), options => factory((TOptions) options));
        }

        /// <summary>
        /// Each entry maps one options type to one command, and most entries send a fixed command
        /// name through SimpleCliCommand. Because CreateCommand takes the first match, a later
        /// duplicate of an options type would never be reached.
        /// </summary>
        private static readonly CommandRegistration[] Commands =
        {
            Register<AddDriveOptions>(o => new AddDriveCliCommand(o)),
            Register<UpdateDriveOptions>(o => new UpdateDriveCliCommand(o)),
            Register<ConnectDriveOptions>(o => new SimpleCliCommand<ConnectDriveOptions>(o, "connect")),
            Register<DisconnectDriveOptions>(o => new SimpleCliCommand<DisconnectDriveOptions>(o, "disconnect")),
            Register<RemoveDriveOptions>(o => new SimpleCliCommand<RemoveDriveOptions>(o, "remove")),
            Register<RemoveAllDrivesOptions>(o => new SimpleCliCommand<RemoveAllDrivesOptions>(o, "remove_all")),
            Register<SetTurboOptions>(o => new SimpleCliCommand<SetTurboOptions>(o, "turbo")),
            Register<SyncOptions>(o => new SimpleCliCommand<SyncOptions>(o, "sync")),
            Register<ConnectFolderOptions>(o => new SimpleCliCommand<ConnectFolderOptions>(o, "connect_folder")),
            Register<OfflineOptions>(o => new SimpleCliCommand<OfflineOptions>(o, "offline")),
            Register<OnlineOptions>(o => new SimpleCliCommand<OnlineOptions>(o, "online")),
            Register<LoggingOptions>(o => new SimpleCliCommand<LoggingOptions>(o, "log")),
            Register<ExportLogsOptions>(o => new SimpleCliCommand<ExportLogsOptions>(o, "export_logs")),
            Register<SetLanguageOptions>(o => new SimpleCliCommand<SetLanguageOptions>(o, "language")),
            Register<ConnectionOptions>(o => new SimpleCliCommand<ConnectionOptions>(o, "connection")),
            Register<MaxBandwidthOptions>(o => new SimpleCliCommand<MaxBandwidthOptions>(o, "max_bandwidth")),
            Register<CollabSettingsOptions>(o => new CollabSettingsCliCommand(o)),
            Register<SetFlagOptions>(o => new SimpleCliCommand<SetFlagOptions>(o, "set_flag")),
            Register<ClearFlagOptions>(o => new SimpleCliCommand<ClearFlagOptions>(o, "clear_flag")),
            Register<ManagedConfigGenerateOptions>(o => new SimpleCliCommand<ManagedConfigGenerateOptions>(o, "managed_configuration_generate")),
            Register<ManagedConfigUpdateOptions>(o => new SimpleCliCommand<ManagedConfigUpdateOptions>(o, "managed_configuration_update")),
            Register<ManagedConfigClearOptions>(o => new SimpleCliCommand<ManagedConfigClearOptions>(o, "managed_configuration_clear")),
            Register<LogoutOptions>(o => new SimpleCliCommand<LogoutOptions>(o, "logout")),
            Register<GOpenOptions>(o => new SimpleCliCommand<GOpenOptions>(o, "gopen")),
            Register<ShortcutOpenOptions>(o => new SimpleCliCommand<ShortcutOpenOptions>(o, "shortcut")),
            Register<LinkOpenOptions>(o => new SimpleCliCommand<LinkOpenOptions>(o, "linkopen")),
            Register<CredsOptions>(o => new SimpleCliCommand<CredsOptions>(o, "creds")),
            Register<SSOAuthOptions>(o => new SimpleCliCommand<SSOAuthOptions>(o, "ssoauth"))
        };

        /// <summary>
        /// The verb types handed to the parser, in table order, derived from the table rather than
        /// kept as a second list.
        /// </summary>
        private static readonly Type[] VerbTypes = Commands.Select(command => command.OptionsType).ToArray();

        private static ICliCommand CreateCommand(object options)
        {
            // Matches on the exact runtime type, so a subclass of a registered options type finds
            // no entry. The result is then null, which the caller reports as invalid arguments.
            return Commands.FirstOrDefault(command => command.OptionsType == options.GetType())?.Factory(options);
        }

        /// <summary>
        /// Ctrl+C does not end the process: the handler sets e.Cancel and signals the token, so the
        /// running command can stop and still report. The finally block removes the handler before
        /// the using block disposes the token source.
        /// </summary>
        public static async Task<int> Main(string[] args)
        {
            using (var cancellation = new CancellationTokenSource())
            {
                ConsoleCancelEventHandler onCancel = (sender, e) =>
                {
                    e.Cancel = true;
                    cancellation.Cancel();
                    CliLog.Warn("Ctrl+C received; cancellation requested.");
                };
                Console.CancelKeyPress += onCancel;
                try
                {
                    return await RunCommandAsync(args, cancellation.Token).ConfigureAwait(false);
                }
                finally
                {
                    Console.CancelKeyPress -= onCancel;
                }
            }
        }

        private static async Task<int> RunCommandAsync(string[] args, CancellationToken cancellation)
        {
            TraceListener listener = null;
            // Pre-scans the raw args so errors raised before or during parsing can still be
            // reported as JSON. Once a command exists, its own flag replaces this guess.
            bool jsonOutput = args.Any(arg => arg == "--json" || arg == "-json");
            try
            {
                var o = GlobalOptions.ParseArguments(args, VerbTypes, out bool shouldExit);
                // When the parser sets shouldExit, the process ends with 0 and no command is
                // built.
                if (shouldExit) return 0;
                var command = o == null ? null : CreateCommand(o);
                if (command is null)
                {
                    return ReportLocalError(jsonOutput, 2, "Invalid command arguments; use <command> -help for usage.");
                }
                jsonOutput = command.IsJsonOutput;
                if (command.IsVerbose)
                {
                    // Verbose mode echoes Trace output to the console's error stream (the true
                    // argument) until the finally block removes the listener.
                    listener = new ConsoleTraceListener(true);
                    Trace.Listeners.Add(listener);
                }
                // Both timeouts are later multiplied by 1000 into int milliseconds, so anything
                // above int.MaxValue / 1000 (2147483 seconds) would overflow. The connection
                // timeout must be at least 1 second, while a command timeout of 0 is accepted.
                if (command.TimeoutSeconds <= 0 ||
                    command.TimeoutSeconds > int.MaxValue / 1000 ||
                    command.CommandTimeoutSeconds < 0 ||
                    command.CommandTimeoutSeconds > int.MaxValue / 1000)
                {
                    return ReportLocalError(jsonOutput, 2, "Timeouts must be within the supported range: connection timeout must be positive; command timeout must be non-negative (0 waits indefinitely).");
                }
                var validationResult = command.Validate();
                if (validationResult.IsFailed)
                {
                    var errors = string.Join("; ", validationResult.Errors.Select(e => e.Message));
                    return ReportLocalError(jsonOutput, 2, $"Validation Error: {errors}");
                }
                // Init only writes a debug line. The file logger itself is set up by the first
                // CliLog call, which may already have happened through ReportLocalError.
                CliLog.Init();
                // The client is disposed when this method returns, whether ExecuteAsync completes
                // or throws.
                using var client = new DuplexPipeClient(command.CustomPipeName);
                // For example, a 30-second timeout becomes 30000 ms; the range check above keeps
                // this product within int.
                var connectTimeout = command.TimeoutSeconds * 1000; // Convert seconds to milliseconds.
                try
                {
                    await client.ConnectAsync(connectTimeout, cancellation).ConfigureAwait(false);
                }
                catch (TimeoutException)
                {
                    // A connect that exceeds connectTimeout gives exit code 5, as do the other
                    // connect failures below, each with its own message.
                    return ReportLocalError(jsonOutput, 5, "Could not connect to Core within the connection timeout.");
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown so the outer handler reports it with code 7 instead
                    // of falling into the generic connect failure below.
                    throw;
                }
                catch (UntrustedPipeServerException)
                {
                    // This exception type means the process serving the pipe was not accepted by
                    // the client, so the command is never sent.
                    return ReportLocalError(jsonOutput, 5, "Refusing to send the command: the pipe is not served by an Cysavik Drive process of the current user and session.");
                }
                catch (Exception)
                {
                    return ReportLocalError(jsonOutput, 5, "Could not connect to Core.");
                }
                // From here the exit code is the command's own; the outer handlers only see
                // exceptions the command lets escape.
                return await command.ExecuteAsync(client, cancellation).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                return ReportLocalError(jsonOutput, 7, "Cancelled before command execution.");
            }
            catch (Exception ex)
            {
                // Init is called again because the failure may have come before the earlier Init.
                // The full exception goes to Trace and the type and stack trace go to the log
                // file, while the user sees only a generic message.
                CliLog.Init();
                Trace.WriteLine($"[evvelor] Unexpected error: {ex}");
                CliLog.Error("Unexpected CLI error: " + ex.GetType().FullName + Environment.NewLine + ex.StackTrace);
                return ReportLocalError(jsonOutput, 1, "Unexpected CLI error; outcome unconfirmed.");
            }
            finally
            {
                // Runs on every exit path so the verbose listener does not stay registered in the
                // process-wide Trace.Listeners.
                if (listener != null)
                {
                    Trace.Listeners.Remove(listener);
                    listener.Dispose();
                }
            }
        }

        /// <summary>
        /// Prints one failure line and returns code unchanged, so callers can write return
        /// ReportLocalError(...). In JSON mode the line is a compact object on stdout, such as
        /// {"type":"local_error","status":"failed","error_code":2,"message":"..."}. Otherwise the
        /// bare message goes to stderr.
        /// </summary>
        private static int ReportLocalError(bool jsonOutput, int code, string message)
        {
            CliLog.Warn($"Local error: code={code} message={message}");
            if (jsonOutput)
            {
                Console.WriteLine(Newtonsoft.Json.JsonConvert.SerializeObject(
                    new { type = "local_error", status = "failed", error_code = code, message },
                    Newtonsoft.Json.Formatting.None));
            }
            else
            {
                Console.Error.WriteLine(message);
            }
            return code;
        }
    }
}
