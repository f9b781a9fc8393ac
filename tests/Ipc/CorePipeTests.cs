/*
 * Each test starts Core.Answer before calling a query or command, so the pipe is listening when
 * the client connects. The client writes one JSON command, the in-test Core captures it and sends
 * back fixed JSON, and the test checks both the command text and the parsed result. Event tests
 * instead push JSON through PipeEventManager.ExecuteEvent and check how the static query
 * singletons drop or refresh their cached data. All tests share one pipe name and static state, so
 * the class joins the CoreEvents collection.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WelraVik.application.OfflineFolders.DTOs;
using OfflineFolder = WelraVik.application.OfflineFolders.DTOs.OfflineFolder;
using WelraVik.application.OfflineFolders.Errors;
using WelraVik.IPC;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using Xunit;

namespace Tests.Ipc
{
    /// <summary>Commands sent to Core over its command pipe, answered by an in-test Core.</summary>
    [Collection(CoreEvents.Name)]
    public class CorePipeTests
    {
        [Fact]
        public async Task AQueryTurnsTheReplyIntoItsResult()
        {
            // Answer is not awaited yet. It runs to its first await, which leaves the pipe
            // listening, and its task later yields the command that arrived.
            var core = Core.Answer("{\"ReturnCode\":0,\"Data\":{\"num_cached_files\":3,\"cached_size\":40,\"is_complete\":true}}");
            var result = await new GetAbcCacheStatsWELNOVELQuery().Get("ann", "acme.example");

            // Snake_case reply fields map onto NumCachedFiles and IsComplete, while the command
            // itself uses camelCase parameter names.
            Assert.Equal("{\"cmd\":\"getCacheStats\",\"params\":{\"username\":\"ann\",\"actualCysavikDomain\":\"acme.example\"}}", await core);
            Assert.True(result.IsSuccess);
            Assert.Equal(3, result.Value.NumCachedFiles);
            Assert.True(result.Value.IsComplete);
        }

        [Fact]
        public async Task AQueryFailsOnAReplyWithoutDataOrWithoutCore()
        {
            var core = Core.Answer("{\"ReturnCode\":1,\"Data\":null}");
            Assert.True((await new GetAbcCacheStatsWELNOVELQuery().Get("ann", "acme.example")).IsFailed);
            await core;

            // No Core is listening for this second call, so the failure comes from the connection
            // attempt.
            Assert.True((await new GetAbcCacheStatsWELNOVELQuery().Get("ann", "acme.example")).IsFailed);
        }

        [Fact]
        public async Task AReplyNotCompleteWithinTheTimeoutIsATransportFailure()
        {
            using (var server = Core.Listen())
            {
                // The server accepts the connection but never reads or writes, so only the 300 ms
                // timeout ends the client's wait.
                var waiting = server.WaitForConnectionAsync();
                var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd("getDrives", "{}"), TimeSpan.FromMilliseconds(300));
                await waiting;

                Assert.False(response.IsSuccess());
            }
        }

        [Theory]
        [InlineData("{\"ReturnCode\":0,\"Data\":{\"errorCode\":1}}", true)]
        [InlineData("{\"ReturnCode\":0,\"Data\":null}", false)]
        public async Task ACommandReadsAnErrorCodeFromTheReply(string reply, bool refused)
        {
            var core = Core.Answer(reply);
            var folders = new OfflineFoldersParametersDTO(new List<OfflineFolder> { new OfflineFolder { DriveId = "d1", Path = "X:\\a" } });
            var result = await new RemoveOfflineFoldersWELNOVELCommand().Execute(folders);

            // Params is an array with one object per folder, and the backslash in X:\a is escaped
            // in the JSON.
            Assert.Equal("{\"cmd\":\"unsubscribeOfflineFolders\",\"params\":[{\"driveId\":\"d1\",\"path\":\"X:\\\\a\"}]}", await core);
            Assert.Equal(refused, result.IsFailed);
            // Only a refused removal carries a RemoveOfflineFolderError, with IsInOfflineMode set.
            // With null Data there is no such error, so ?? false gives false.
            Assert.Equal(refused, result.Errors.OfType<RemoveOfflineFolderError>().SingleOrDefault()?.IsInOfflineMode ?? false);
        }

        [Fact]
        public async Task SubscribingAFolderFailsWhenCoreRepliesWithAnErrorCode()
        {
            // Here errorCode arrives as the string "1" rather than a number, and it still counts
            // as an error.
            var core = Core.Answer("{\"ReturnCode\":0,\"Data\":{\"errorCode\":\"1\"}}");
            var result = await new SyncOfflineFoldersWELNOVELCommand().Execute("d1", "X:\\a");

            Assert.Equal("{\"cmd\":\"subscribeOfflineFolders\",\"params\":[{\"driveId\":\"d1\",\"path\":\"X:\\\\a\"}]}", await core);
            Assert.True(result.IsFailed);
        }

        [Fact]
        public async Task TheDrivesChangedEventEmptiesTheConnectedDrivesCache()
        {
            var query = GetConnectedDrivesWELNOVELQuery.Instance;
            // Set fills the cache without going to the pipe, so no Core is needed.
            await query.Set(new List<Drive> { new Drive { DriveId = "d1" } });

            PipeEventManager.ExecuteEvent("{\"cmd\":\"connectedDrivesChangedEvent\",\"ReturnCode\":0,\"Data\":null}");

            Assert.Null(query.Data);
        }

        [Fact]
        public async Task TheConnectedFolderEventRefreshesThatDrivesFolders()
        {
            var query = GetConnectedFoldersWELNOVELQuery.Instance;
            var core = Core.Answer("{\"ReturnCode\":0,\"Data\":[{\"local_path\":\"C:\\\\old\",\"location_id\":7}]}");
            // This first Get goes to Core and caches C:\old for drive d9.
            await query.Get("d9");
            await core;

            // The event names d9, so the next Get must ask Core again rather than return the
            // cached C:\old. The second Answer serves that request.
            PipeEventManager.ExecuteEvent("{\"cmd\":\"connectedFolderChangedEvent\",\"ReturnCode\":0,\"Data\":{\"DriveId\":\"d9\"}}");
            core = Core.Answer("{\"ReturnCode\":0,\"Data\":[{\"local_path\":\"C:\\\\new\",\"location_id\":7}]}");
            var folders = await query.Get("d9");
            await core;

            Assert.Equal("C:\\new", folders.Value.Single().LocalPath);
        }

        [Fact]
        public async Task ALockTooLongForOneMessageReachesCoreInBatches()
        {
            // Five paths, "/aaa…" to "/eee…", each 7001 characters long.
            var paths = "abcde".Select(letter => "/" + new string(letter, 7000)).ToList();
            var locking = new LockFileWELNOVELCommand().Execute("d1", paths);
            var batches = new List<string>();
            // One Answer is served per expected batch, in order: two batches of two paths, then
            // one batch of a single path.
            foreach (var results in new[] { "[true,true]", "[false,true]", "[true]" })
            {
                var command = JObject.Parse(await Core.Answer("{\"ReturnCode\":0,\"Data\":{\"results\":" + results + "}}"));
                // Each batch is recorded as its cmd plus the letter at index 1 of each path, e.g.
                // "lockFiles:ab".
                batches.Add((string)command["cmd"] + ":" + string.Concat(command["params"]["paths"].Select(path => ((string)path)[1])));
            }

            Assert.Equal(new[] { "lockFiles:ab", "lockFiles:cd", "lockFiles:e" }, batches);
            // Results are joined in batch order: [true,true] + [false,true] + [true] gives these
            // five values.
            Assert.Equal(new[] { true, true, false, true, true }, (await locking).Value);
        }

        /// <summary>An in-test Core on the command pipe: it reads one command and answers it.</summary>
        internal static class Core
        {
            /// <summary>
            /// The pipe allows at most one instance, so two tests listening at once would clash on
            /// the shared name.
            /// </summary>
            public static NamedPipeServerStream Listen() =>
                new NamedPipeServerStream(PipeCmdHelper.CommandPipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

            /// <summary>Returns the command received; fails when no command comes within 10 s.</summary>
            public static async Task<string> Answer(string reply)
            {
                using (var server = Listen())
                {
                    var connecting = server.WaitForConnectionAsync();
                    // WhenAny returns the first task to finish. Getting the delay back means no
                    // client connected within 10 s.
                    if (await Task.WhenAny(connecting, Task.Delay(10000)) != connecting)
                    {
                        throw new TimeoutException("No command reached Core");
                    }

                    // A single read of up to 32768 bytes, so the command must arrive in that one
                    // read.
                    var buffer = new byte[0x8000];
                    int read = await server.ReadAsync(buffer, 0, buffer.Length);
                    // Encoding.Unicode is UTF-16, so both the reply and the decoded command use
                    // two bytes per character.
                    var answer = Encoding.Unicode.GetBytes(reply);
                    await server.WriteAsync(answer, 0, answer.Length);
                    return Encoding.Unicode.GetString(buffer, 0, read);
                }
            }
        }
    }

    /// <summary>Tests that use PipeEventManager's static events or Core's command pipe run one at a time.</summary>
    [CollectionDefinition(Name)]
    public class CoreEvents
    {
        /// <summary>
        /// xUnit runs tests in one collection sequentially, so the pipe and the static events are
        /// never used by two tests at once.
        /// </summary>
        public const string Name = "Core link";
    }
}
