using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using CoreStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Cli
{
    /// <summary>The tests that swap the console or serve pipes run one at a time.</summary>
    [CollectionDefinition("Cli", DisableParallelization = true)]
    public sealed class CliCollection
    {
    }

    /// <summary>
    /// Runs evvelor's own Program.Main in this process against a Core stand-in served from this
    /// process, each on a pipe and state file of its own.
    /// </summary>
    public sealed class CliHarness : IDisposable
    {
        private const int RtldNow = 2, RtldGlobal = 0x100;

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string file, int mode);

        /// <summary>
        /// Mono sends kernel32 calls to symbols already loaded in the process, so the native
        /// stand-in is loaded globally; advapi32 and shell32 are found as lib*.dll.so beside the
        /// loaded evvelor.exe, which may be a shadow copy away from the build output.
        /// </summary>
        static CliHarness()
        {
            var loaded = Path.GetDirectoryName(typeof(evvelor.Program).Assembly.Location);
            if (loaded != BuildOutput)
            {
                foreach (var name in new[] { "libkernel32.dll.so", "libadvapi32.dll.so", "libshell32.dll.so" })
                {
                    File.Copy(Path.Combine(BuildOutput, name), Path.Combine(loaded, name), true);
                }
            }
            var library = Path.Combine(loaded, "libkernel32.dll.so");
            if (dlopen(library, RtldNow | RtldGlobal) == IntPtr.Zero)
            {
                throw new InvalidOperationException("Cannot load " + library);
            }
        }

        /// <summary>The folder the tests were built to, not a shadow copy.</summary>
        public static string BuildOutput { get; } = Path.GetDirectoryName(new Uri(typeof(CliHarness).Assembly.CodeBase).LocalPath);

        private static readonly object ConsoleLock = new object();
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly Task _serving;
        private readonly List<JObject> _requests = new List<JObject>();

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "cli-tests-" + Guid.NewGuid().ToString("N"));
        public string PipeName { get; }
        public string StatePath => Path.Combine(Folder, "state.json");

        /// <summary>A null pipe name serves the CLI's default pipe.</summary>
        public CliHarness(int stepMs = 10, string pipeName = "")
        {
            Directory.CreateDirectory(Folder);
            PipeName = pipeName == "" ? "cli-test-" + Guid.NewGuid().ToString("N") : pipeName;
            var server = new StandInServer(PipeName ?? evvelor.IPC.PipeSecurityUtils.GetDefaultCommandPipeName(), StatePath, TimeSpan.FromMilliseconds(stepMs), TextWriter.Null);
            server.Received += request => { lock (_requests) _requests.Add(request); };
            _serving = server.RunAsync(_stop.Token);
        }

        /// <summary>The last request the stand-in received: its command and parameters, without the envelope's ids, version and time.</summary>
        public JObject LastRequest
        {
            get
            {
                JObject request;
                lock (_requests) request = (JObject)_requests.Last().DeepClone();
                foreach (var envelope in new[] { "request_id", "session_id", "protocol_version", "timestamp_utc" }) request.Remove(envelope);
                return request;
            }
        }

        /// <summary>Runs the CLI on this harness's pipe (unless the arguments name one) and returns what it printed.</summary>
        public (int Code, string Out, string Error) Run(params string[] args)
        {
            if (PipeName != null && !args.Contains("--pipe-name"))
            {
                args = args.Concat(new[] { "--pipe-name", PipeName }).ToArray();
            }
            return RunCli(args);
        }

        public static (int Code, string Out, string Error) RunCli(params string[] args)
        {
            lock (ConsoleLock)
            {
                TextWriter stdout = Console.Out, stderr = Console.Error;
                var output = new StringWriter();
                var error = new StringWriter();
                Console.SetOut(TextWriter.Synchronized(output));
                Console.SetError(TextWriter.Synchronized(error));
                try
                {
                    var code = evvelor.Program.Main(args).GetAwaiter().GetResult();
                    return (code, output.ToString(), error.ToString());
                }
                finally
                {
                    Console.SetOut(stdout);
                    Console.SetError(stderr);
                }
            }
        }

        public void Dispose()
        {
            _stop.Cancel();
            _serving.Wait(TimeSpan.FromSeconds(10));
            _stop.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
