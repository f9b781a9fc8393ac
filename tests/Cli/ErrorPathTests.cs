/*
 * Runs Program.Main in this process for each failure outcome and checks the exit code and the text
 * on standard error or output. Some tests use a CliHarness with its Core server. Some call RunCli
 * against a pipe nobody serves. One writes its own pipe server that answers with a scripted frame,
 * and one starts the server executable as another user.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Cli
{
    /// <summary>The outcomes the verbs rest on: no server, failed results, JSON output, cancel, bad responses, the owner check.</summary>
    [Collection("Cli")]
    public sealed class ErrorPathTests
    {
        /// <summary>
        /// A fresh random name, so no server from this run or an earlier one listens on it.
        /// </summary>
        private static string AbsentPipe() => "cli-test-absent-" + Guid.NewGuid().ToString("N");

        [Fact]
        public void NoServerWithinTheTimeoutExitsWith5()
        {
            var (code, _, error) = CliHarness.RunCli("online", "--pipe-name", AbsentPipe(), "--timeout", "1");

            Assert.Equal(5, code);
            Assert.Contains("within the connection timeout", error);
        }

        [Fact]
        public void AFailedResultsCodeIsTheExitCode()
        {
            using (var cli = new CliHarness())
            {
                var (code, _, error) = cli.Run("connect", "-l", "Nope");

                // The failed result's own error code, 4, becomes the exit code and also appears in
                // the FAILED line.
                Assert.Equal(4, code);
                Assert.Contains("FAILED: No drive is labelled 'Nope'. (Error Code: 4)", error);
            }
        }

        [Fact]
        public void JsonOutputIsOnlyJsonLines()
        {
            using (var cli = new CliHarness())
            {
                // Sync needs an existing drive, so the label is added first.
                Assert.Equal(0, cli.Run("add", "-d", "acme", "-l", "Work").Code);

                var (code, output, _) = cli.Run("sync", "-l", "Work", "-a", "/Shared", "--json");
                var (localCode, localOutput, _) = CliHarness.RunCli("--json", "online", "--pipe-name", AbsentPipe(), "--timeout", "1");

                Assert.Equal((0, 5), (code, localCode));
                // Splitting on both CR and LF and dropping empty entries handles either line
                // ending; JObject.Parse throws on any line that is not JSON, which fails the test.
                var lines = (output + localOutput).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select(JObject.Parse).ToList();
                // The sync run gives five progress lines and then its result; the absent-pipe run
                // adds one local_error line.
                Assert.Equal(new[] { "progress", "progress", "progress", "progress", "progress", "result", "local_error" }, lines.Select(line => (string)line["type"]));
                Assert.Equal(5, (int)lines.Last()["error_code"]);
            }
        }

        [Fact]
        public void CancelEndsTheRunningRequestAsCancelled()
        {
            // A 2000 ms step is far longer than the one-second command timeout below, so connect
            // is still running when the deadline hits.
            using (var cli = new CliHarness(stepMs: 2000))
            {
                Assert.Equal(0, cli.Run("add", "-d", "acme", "-l", "Work").Code);

                // The command deadline sends the cancel frame while the connection is still in progress.
                var (code, output, _) = cli.Run("connect", "-l", "Work", "--command-timeout", "1");

                Assert.Equal(7, code);
                Assert.Contains("[Progress 0%] Connecting drive 'Work'", output);
                Assert.Contains("CANCELLED: 'connect' was cancelled", output);
            }
        }

        /// <summary>
        /// Each reply breaks one expectation: it is not JSON, it has another request id, it has no
        /// error_code, it has error_code 3 with status success, or its type is not result. {rid}
        /// and {sid} are replaced with the ids of the request actually received.
        /// </summary>
        [Theory]
        [InlineData("not json")]
        [InlineData("{\"request_id\":\"other\",\"session_id\":\"{sid}\",\"type\":\"result\",\"status\":\"success\",\"error_code\":0}")]
        [InlineData("{\"request_id\":\"{rid}\",\"session_id\":\"{sid}\",\"type\":\"result\",\"status\":\"success\"}")]
        [InlineData("{\"request_id\":\"{rid}\",\"session_id\":\"{sid}\",\"type\":\"result\",\"status\":\"success\",\"error_code\":3}")]
        [InlineData("{\"request_id\":\"{rid}\",\"session_id\":\"{sid}\",\"type\":\"event\",\"status\":\"done\",\"error_code\":0}")]
        public async Task AMalformedOrMismatchedResponseExitsWith1(string reply)
        {
            var name = AbsentPipe();
            using (var server = new NamedPipeServerStream(name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
            {
                var serving = Task.Run(async () =>
                {
                    await server.WaitForConnectionAsync();
                    var header = new byte[4];
                    await server.ReadAsync(header, 0, 4);
                    var payload = new byte[BitConverter.ToInt32(header, 0)];
                    // ReadAsync may return fewer bytes than asked for, so the loop reads until the
                    // whole payload is in.
                    for (int read = 0; read < payload.Length; read += await server.ReadAsync(payload, read, payload.Length - read)) { }
                    var request = JObject.Parse(Encoding.UTF8.GetString(payload));
                    var answer = Encoding.UTF8.GetBytes(reply.Replace("{rid}", (string)request["request_id"]).Replace("{sid}", (string)request["session_id"]));
                    await server.WriteAsync(BitConverter.GetBytes(answer.Length).Concat(answer).ToArray(), 0, answer.Length + 4);
                    // Waits for one more frame header; the read ends when the client sends data or
                    // closes the pipe, so the serving task can finish either way.
                    await server.ReadAsync(header, 0, 4);
                });

                var (code, _, error) = CliHarness.RunCli("online", "--pipe-name", name);

                Assert.Equal(1, code);
                Assert.Contains("Core communication failed", error);
                // The serving task must finish within five seconds, which shows the client did not
                // keep the pipe open.
                Assert.Same(serving, await Task.WhenAny(serving, Task.Delay(TimeSpan.FromSeconds(5))));
            }
        }

        [SkippableFact]
        public async Task TheOwnerCheckRefusesAServerOfAnotherUser()
        {
            Skip.IfNot(Environment.UserName == "root" && File.Exists("/usr/bin/setpriv"), "Needs root and setpriv to start the stand-in as nobody.");
            var name = AbsentPipe();
            var state = Path.Combine(Path.GetTempPath(), name + ".json");
            // setpriv switches to uid and gid 65534 with no supplementary groups, then starts the
            // server under mono with its own pipe name and state file.
            var start = new ProcessStartInfo("setpriv", $"--reuid=65534 --regid=65534 --clear-groups mono \"{Path.Combine(CliHarness.BuildOutput, "CoreStandIn.exe")}\" --pipe-name {name} --state {state}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["HOME"] = Path.GetTempPath();
            using (var standIn = Process.Start(start))
            {
                try
                {
                    var ready = standIn.StandardOutput.ReadLineAsync();
                    // The first line the server writes to standard output is taken as its ready
                    // signal; if none comes within 30 seconds or the stream ends, the test is
                    // skipped.
                    Skip.IfNot(await Task.WhenAny(ready, Task.Delay(TimeSpan.FromSeconds(30))) == ready && await ready != null, "The stand-in does not run as nobody here.");

                    var (code, _, error) = CliHarness.RunCli("online", "--pipe-name", name, "--timeout", "10");

                    Assert.Equal(5, code);
                    Assert.Contains("Refusing to send the command", error);
                    Assert.False(File.Exists(state));
                }
                finally
                {
                    // Kill only if the process is still running, then wait, so it is gone before
                    // its pipe file is deleted.
                    if (!standIn.HasExited) standIn.Kill();
                    standIn.WaitForExit();
                    // Mono's pipe is a socket file in the temporary folder, left behind by the kill.
                    File.Delete(Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + name));
                }
            }
        }
    }
}
