/*
 * Sends raw command JSON to CoreToClientCommandDispatcher.Execute and checks the JSON reply. The
 * links facade is a fake, and UiThread runs callbacks at once while counting them. A known command
 * should reach the facade once, on the UI thread. An unknown command, a facade failure and
 * unparsable text should each get an error code and a non-empty data message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common;
using FluentResults;
using Newtonsoft.Json.Linq;
using WelraVik.application.Links;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using Xunit;

namespace Tests.Ipc
{
    /// <summary>Core's commands to the UI as CoreToClientCommandPipeServer hands each message on.</summary>
    public class CoreCommandTests
    {
        [Fact]
        public void TheOpenLinkPromptAnswersCoreOnTheUiThread()
        {
            var links = new Links();
            var uiThread = new UiThread();

            // The first constructor argument is null in both tests.
            var reply = new CoreToClientCommandDispatcher(null, links, uiThread).Execute(
                "{\"cmd\":\"openLinkNotification\",\"params\":{\"driveLabel\":\"Work\",\"folderPath\":\"/Shared/Docs\",\"fileName\":\"plan.docx\"}}");

            // Error 0 means success, and data carries the facade's answer with camel-cased field
            // names.
            Assert.Equal("{\"error\":0,\"data\":{\"openFile\":false,\"saveSetting\":true}}", reply);
            // The facade receives folder, file and drive label, recorded in that order.
            Assert.Equal(new[] { "/Shared/Docs|plan.docx|Work" }, links.Asked);
            Assert.Equal(1, uiThread.Calls);
        }

        [Theory]
        [InlineData("{\"cmd\":\"noSuchCommand\",\"params\":{}}", CoreToClientCommandDispatcher.UnknownCommand)]
        [InlineData("{\"cmd\":\"OPENLINKNOTIFICATION\",\"params\":{\"driveLabel\":\"Work\",\"folderPath\":\"/\",\"fileName\":\"gone.docx\"}}", CoreToClientCommandDispatcher.CommandFailed)]
        [InlineData("not json", CoreToClientCommandDispatcher.CommandFailed)]
        public void AnUnknownOrFailedCommandIsAnsweredWithAnError(string request, int error)
        {
            var reply = JObject.Parse(new CoreToClientCommandDispatcher(null, new Links(), new UiThread()).Execute(request));

            Assert.Equal(error, (int)reply["error"]);
            // Even an error reply carries a non-empty message in data.
            Assert.False(string.IsNullOrEmpty((string)reply["data"]));
        }

        /// <summary>The user picks the folder and ticks "remember"; a prompt for gone.docx fails.</summary>
        private class Links : ILinksFacade
        {
            public List<string> Asked { get; } = new List<string>();

            public Task<Result<OpenLinkResultArgs>> AskForOpenFileLinkPolicy(string folderPath, string fileName, string driveLabel)
            {
                Asked.Add(folderPath + "|" + fileName + "|" + driveLabel);
                // Fails only for gone.docx; any other file gets "don't open, remember the choice".
                return Task.FromResult(fileName == "gone.docx"
                    ? Result.Fail<OpenLinkResultArgs>("The prompt failed")
                    : Result.Ok(new OpenLinkResultArgs { OpenFile = false, SaveSetting = true }));
            }
        }
    }

    /// <summary>Runs what is handed to the UI thread at once, counting the hand-overs.</summary>
    internal class UiThread : IDispatcher
    {
        public int Calls { get; private set; }

        /// <summary>
        /// Routes through the generic Invoke so each hand-over is counted once.
        /// </summary>
        public void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        /// <summary>
        /// Runs synchronously too, so callers see the work done before this returns.
        /// </summary>
        public void BeginInvoke(Action action) => Invoke(action);

        public TResult Invoke<TResult>(Func<TResult> callback)
        {
            Calls++;
            return callback();
        }
    }
}
