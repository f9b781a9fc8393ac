/*
 * Covers connected and offline folders from three sides. A UCConnectedFolderVM row is wired to a
 * facade and view-in-cloud command that record their arguments. The Core commands for
 * disconnecting from the context menu and subscribing offline folders have their JSON requests and
 * replies pass through CorePipeTests.Core. RemotePathComposer maps a selected local path to a
 * remote one. Warnings reach the test through AdvancedViewMessages.Mediator, reached through the
 * type rather than an instance, so its handler is removed in finally. The class joins the
 * CoreEvents collection so pipe answers are not shared with parallel tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FluentResults;
using Tests.Ipc;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.AdvancedView.ViewModels;
using WelraVik.application.ConnectedFolders;
using WelraVik.application.ConnectedFolders.DTOs;
using WelraVik.application.ConnectedFolders.Errors;
using WelraVik.application.ConnectedFolders.Services;
using WelraVik.application.Utils;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using Xunit;

namespace Tests.Widget
{
    /// <summary>Connected and offline folders: the rows' actions and Core's answers to them.</summary>
    [Collection(CoreEvents.Name)]
    public class FolderTests
    {
        [Fact]
        public async Task ARowDisconnectsItsFolderAndWarnsWhenThatFails()
        {
            var facade = new Facade(Result.Fail("App mode is offline"));
            var cloud = new ViewInCloud(Result.Ok());
            var warnings = new List<string>();
            // Each message is cracked before storing, so warnings is expected to hold the command
            // name rather than the text.
            void OnMessage(string message) => warnings.Add(AdvancedViewMessages.CrackCommandMessage(message, out _));
            AdvancedViewMessages.Mediator.MessageReceived += OnMessage;
            try
            {
                // Both paths carry trailing separators on purpose: view-in-cloud must receive them
                // trimmed, and the disconnect must receive the remote path in Windows form with
                // backslashes.
                var row = new UCConnectedFolderVM("d1", new Explorer(), facade, new Sizes(), cloud) { LocalPath = @"C:\Users\ann\Team\", RemotePath = "/Shared/Team/" };

                row.OpenCloudFolderCommand.Execute(null);
                // DisconnectCommand completes asynchronously, so the loop polls for up to about a
                // second (50 × 20 ms) until the failed disconnect produces a warning.
                row.DisconnectCommand.Execute(null);
                for (var i = 0; i < 50 && warnings.Count == 0; i++)
                {
                    await Task.Delay(20);
                }

                Assert.Equal(("d1", @"C:\Users\ann\Team", "/Shared/Team"), cloud.Opened);
                Assert.Equal(@"\Shared\Team", facade.Disconnected.RemotePathWinFormat);
                Assert.Equal(new[] { "WidgetWarningMessage" }, warnings);
            }
            finally
            {
                AdvancedViewMessages.Mediator.MessageReceived -= OnMessage;
            }
        }

        /// <summary>
        /// Rows: null Data is a success; a Data object with an errorCode is a refusal, and only
        /// errorCode 1 is expected to set IsInOfflineMode.
        /// </summary>
        [Theory]
        [InlineData("{\"ReturnCode\":0,\"Data\":null}", false, false)]
        [InlineData("{\"ReturnCode\":0,\"Data\":{\"errorCode\":1}}", true, true)]
        [InlineData("{\"ReturnCode\":0,\"Data\":{\"errorCode\":0}}", true, false)]
        public async Task CoreDisconnectsAFolderFromTheContextMenuOrSaysWhyNot(string reply, bool refused, bool offline)
        {
            var core = CorePipeTests.Core.Answer(reply);
            var result = await new DisconnectConnectedFolderFromContextMenuWELNOVELCommand().Execute("d1", @"C:\Team", @"\Shared\Team", true);

            // The request keeps the paths as given, escaped for JSON; the final true becomes
            // remove_cloud_folder and action_source is context_menu.
            Assert.Equal("{\"cmd\":\"disconnectFolder\",\"params\":{\"driveId\":\"d1\",\"local_path\":\"C:\\\\Team\",\"remote_path\":\"\\\\Shared\\\\Team\",\"remove_cloud_folder\":true,\"action_source\":\"context_menu\"}}", await core);
            Assert.Equal(refused, result.IsFailed);
            // A success has no errors, so SingleOrDefault gives null and the expected flag falls
            // back to false.
            Assert.Equal(offline, result.Errors.OfType<DisconnectConnectedFolderError>().SingleOrDefault()?.IsInOfflineMode ?? false);
        }

        [Fact]
        public async Task AFolderIsMadeOfflineAsAListOfOne()
        {
            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":null}");
            // The single folder is sent under subscribeOfflineFolders as a one-element array of
            // driveId and path.
            var result = await new SyncOfflineFoldersWELNOVELCommand().Execute("d1", @"X:\Reports");

            Assert.Equal("{\"cmd\":\"subscribeOfflineFolders\",\"params\":[{\"driveId\":\"d1\",\"path\":\"X:\\\\Reports\"}]}", await core);
            Assert.True(result.IsSuccess);
        }

        /// <summary>
        /// Rows: X:\Private is expected to gain the drive's user name (a null expectation means
        /// that); X:\Shared\Team comes back unchanged when there is no mount point; with mount
        /// point \Team, the mount point is inserted after the drive letter.
        /// </summary>
        [Theory]
        [InlineData(@"X:\Private", null, null)]
        [InlineData(@"X:\Shared\Team", null, @"X:\Shared\Team")]
        [InlineData(@"X:\TeamB\a", @"\Team", @"X:\Team\TeamB\a")]
        public void ARemotePathGetsTheMountPointAndAPrivateRootPointsAtTheUsersOwnFolder(string selected, string mountPoint, string expected)
        {
            var drive = new Drive { DriveId = "d1", Letter = "X:", Username = "ann", MountPoint = mountPoint };

            var remote = new RemotePathComposer().Compose(selected, drive);

            Assert.Equal(expected ?? Path.Combine(selected, "ann"), remote.Value);
            // Without a drive, the composer must report failure rather than throw.
            Assert.True(new RemotePathComposer().Compose(selected, null).IsFailed);
        }

        private class Facade : IConnectedFolderFacade
        {
            private readonly Result _result;

            public Facade(Result result) => _result = result;

            /// <summary>
            /// Keeps the last parameters passed, so the row's disconnect request can be inspected
            /// afterwards.
            /// </summary>
            public DisconnectParametersDTO Disconnected { get; private set; }

            public Task<Result> Disconnect(DisconnectParametersDTO disconnectParametersDto)
            {
                Disconnected = disconnectParametersDto;
                return Task.FromResult(_result);
            }

            public Task<Result> Connect(ConnectParametersDTO connectParametersDTO) => Task.FromResult(_result);
        }

        private class ViewInCloud : IViewInCloudCommand
        {
            private readonly Result _result;

            public ViewInCloud(Result result) => _result = result;

            /// <summary>
            /// Keeps the last call's driveId, local path and remote path, in that order.
            /// </summary>
            public (string, string, string) Opened { get; private set; }

            public Task<Result> Execute(string driveId, string localPath, string remotePath)
            {
                Opened = (driveId, localPath, remotePath);
                return Task.FromResult(_result);
            }
        }

        private class Explorer : IOpenFolderInExplorer
        {
            public void Open(string path)
            {
            }
        }

        private class Sizes : IFolderSizeCalculator
        {
            public Result<ulong> Calculate(string path) => Result.Ok(1UL);
        }
    }
}
