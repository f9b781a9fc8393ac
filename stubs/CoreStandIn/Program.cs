// Stand-in for the Cysavik Drive sync service ("Core"), which is not in this repository: a console
// program that serves evvelor's command pipe from state of its own, kept in a JSON file, so that
// every CLI verb can be run end to end. Not the real service: sign-in is recorded, not checked.
using System;
using System.IO;
using System.Threading;
using evvelor.IPC;

namespace CoreStandIn
{
    public static class Program
    {
        private const string Usage =
            "Usage: mono CoreStandIn.exe [--state <file>] [--pipe-name <name>] [--step-ms <milliseconds>]\n" +
            "  --state      JSON file holding the drives and settings (default: <local app data>/CoreStandIn/state.json)\n" +
            "  --pipe-name  pipe to serve (default: the CLI's default pipe for this user)\n" +
            "  --step-ms    pause between the progress events of a long operation (default: 400)\n" +
            "Stops on Ctrl+C.";

        public static int Main(string[] args)
        {
            var statePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CoreStandIn", "state.json");
            string pipeName = null;
            var stepMs = 400;
            for (int i = 0; i < args.Length; i++)
            {
                var value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--state" when value != null:
                        statePath = args[++i];
                        break;
                    case "--pipe-name" when value != null:
                        pipeName = args[++i];
                        break;
                    case "--step-ms" when int.TryParse(value, out stepMs) && stepMs >= 0:
                        i++;
                        break;
                    default:
                        Console.Error.WriteLine(Usage);
                        return args[i] == "--help" ? 0 : 2;
                }
            }

            var server = new StandInServer(pipeName ?? PipeSecurityUtils.GetDefaultCommandPipeName(), statePath, TimeSpan.FromMilliseconds(stepMs), Console.Out);
            using (var stop = new CancellationTokenSource())
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Cancel();
                };
                Console.WriteLine($"Core stand-in serving {(pipeName == null ? "the CLI's default pipe" : $"pipe '{pipeName}'")}, state in {Path.GetFullPath(statePath)}. Ctrl+C stops it.");
                server.RunAsync(stop.Token).GetAwaiter().GetResult();
            }
            return 0;
        }
    }
}
