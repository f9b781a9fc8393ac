/*
 * Exercises DriveFacade with the real WELNOVEL commands and queries, so each drive action that
 * passes its checks sends its command to Core. Core's reply is supplied and captured through
 * CorePipeTests.Core.Answer. Sign-in, message boxes, the pending-upload count, the offline check
 * and the configure-drive factory are small classes below; they record what they were asked and
 * answer with values the test gives. The tests check the command sent, the drive's resulting
 * status, whether sign-in was asked again, and the error each refused action returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using FluentResults;
using Tests.Ipc;
using WelraVik.application.Common.Errors;
using WelraVik.application.Drives;
using WelraVik.application.Drives.DTOs;
using WelraVik.application.Drives.Errors;
using WelraVik.application.Drives.Factories;
using WelraVik.application.Drives.Queries;
using WelraVik.application.Drives.ViewModels;
using WelraVik.application.Utils;
using WelraVik.application.WidgetMessageBox;
using WelraVik.application.WidgetMessageBox.ViewModels.ManageDrives;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using Xunit;

namespace Tests.Drives
{
    /// <summary>The drive actions of the settings' drives tab: what goes to Core and what Core's answer leads to.</summary>
    [Collection(CoreEvents.Name)]
    public class DriveFacadeTests
    {
        /// <summary>
        /// Rows: SUCCESS leaves the drive Connecting with no sign-in. NOT_AUTHORIZED asks for
        /// sign-in and, when refused, sets the drive Unmounted. INVALID_MOUNT_POINT also asks for
        /// sign-in and, once signed in, stays Connecting. The action succeeds in every row.
        /// </summary>
        [Theory]
        [InlineData("SUCCESS", false, DriveStatus.Connecting, false)]
        [InlineData("NOT_AUTHORIZED", false, DriveStatus.Unmounted, true)]
        [InlineData("INVALID_MOUNT_POINT", true, DriveStatus.Connecting, true)]
        public async Task ConnectingADriveSignsItInAgainWhenCoreRefusesItsAccount(string status, bool signedIn, DriveStatus driveStatus, bool signInAsked)
        {
            var signIn = new SignIn(signedIn);
            var drive = new Drive { DriveId = "d1", ConnectionState = DriveConnectionState.NotConnected };

            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"statusCode\":\"" + status + "\"}}");
            var result = await Facade(signIn).Connect(new ConnectParametersDTO(drive));

            // The NotConnected drive is sent with checkWebMassDeployment false.
            Assert.Equal("{\"cmd\":\"connectDrive\",\"params\":{\"driveId\":\"d1\",\"checkWebMassDeployment\":false}}", await core);
            Assert.True(result.IsSuccess);
            Assert.Equal(driveStatus, drive.DriveStatus);
            // Sign-in is asked at most once, with the same drive object.
            Assert.Equal(signInAsked ? new[] { drive } : new Drive[0], signIn.Asked);
        }

        /// <summary>
        /// Only the start of the command is checked: reconnecting a SmartCacheDisconnected drive
        /// sends connectDrive.
        /// </summary>
        [Fact]
        public async Task ReconnectingADriveWhoseSmartCacheIsDisconnectedOnlyConnectsIt()
        {
            var drive = new Drive { DriveId = "d1", ConnectionState = DriveConnectionState.SmartCacheDisconnected };

            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"statusCode\":\"SUCCESS\"}}");
            var result = await Facade(new SignIn(false)).Reconnect(new ReconnectParametersDTO(drive));

            Assert.StartsWith("{\"cmd\":\"connectDrive\"", await core);
            Assert.True(result.IsSuccess);
        }

        /// <summary>
        /// No Core reply is registered, so each action must fail on its own checks before reaching
        /// Core.
        /// </summary>
        [Fact]
        public async Task ActionsADrivesStateOrTheUserRefusesReachNoCore()
        {
            // One queued answer, false. A second message box from this facade would fail on the
            // empty queue, so the final check also proves that only one box was shown.
            var boxes = new MessageBoxes(false);
            // Three pending uploads make disconnecting a connected drive ask first, and offline
            // stops Remove.
            var facade = Facade(new SignIn(false), boxes, pendingUploads: 3, offline: true);
            Drive Drive(DriveConnectionState state, DriveStatus status = DriveStatus.Mounted) =>
                new Drive { DriveId = "d1", Label = "Work", ConnectionState = state, DriveStatus = status };

            Assert.IsType<DriveIsAlreadyConnectedError>((await facade.Connect(new ConnectParametersDTO(Drive(DriveConnectionState.Connected)))).Errors.Single());
            // A Connecting status counts as being connected, even though the connection state is
            // SmartCacheDisconnected.
            Assert.IsType<DriveIsBeingConnectedError>((await facade.Connect(new ConnectParametersDTO(Drive(DriveConnectionState.SmartCacheDisconnected, DriveStatus.Connecting)))).Errors.Single());
            Assert.IsType<DriveIsNotConnectedError>((await facade.Disconnect(new DisconnectParametersDTO(Drive(DriveConnectionState.NotConnected)))).Errors.Single());
            // With pending uploads, the active-sync box is shown, and its false answer cancels the
            // disconnect.
            Assert.IsType<UserCanceledOperationError>((await facade.Disconnect(new DisconnectParametersDTO(Drive(DriveConnectionState.Connected)))).Errors.Single());
            // Remove fails while offline without showing a box.
            Assert.IsType<ApplicationIsOfflineError>((await facade.Remove(new RemoveParametersDTO(Drive(DriveConnectionState.Connected)))).Errors.Single());
            // A smart cache dialog closed without an answer cancels.
            Assert.IsType<UserCanceledOperationError>((await Facade(new SignIn(false), new MessageBoxes(new object[] { null }))
                .DisableSmartCache(new DisableSmartCacheParametersDTO(Drive(DriveConnectionState.SmartCacheConnected)))).Errors.Single());
            // The active-sync box is the only one shown through boxes; the smart cache dialog used
            // a separate facade.
            Assert.Equal(new[] { typeof(DisconnectDriveWithFilesInActiveSyncWidgetMessageBoxViewModel) }, boxes.Asked);
        }

        /// <summary>
        /// The default MessageBoxes has no answers, so any box shown through it throws from
        /// Dequeue.
        /// </summary>
        private static DriveFacade Facade(IAddDriveFacade signIn, MessageBoxes boxes = null, int pendingUploads = 0, bool offline = false) =>
            new DriveFacade(boxes ?? new MessageBoxes(), new DisconnectDriveWELNOVELCommand(), new ConnectDriveWELNOVELCommand(), new UpdateDriveWELNOVELCommand(),
                new PendingUploads(pendingUploads), new RemoveDriveWELNOVELCommand(), new NoConfiguration(), GetConnectedDrivesWELNOVELQuery.Instance,
                signIn, new List<IObserver<DriveConfiguredDTO>>(), new AppMode(offline), new RemoveOfflineFoldersWELNOVELCommand(), new GetOfflineFoldersWELNOVELQuery(),
                new DisconnectConnectedFolderFromAdvancedViewWELNOVELCommand(), GetConnectedFoldersWELNOVELQuery.Instance, new DisableSCDACommand(), new EnableSCDACommand(),
                new GetSCDADriveQuery(), new GetCacheConfigurationWELNOVELQuery(), new GetManuallyLockedFilesWELNOVELQuery(), new UnlockFileWELNOVELCommand());

        /// <summary>
        /// Records each drive handed to AuthenticateDrive and answers with the fixed result;
        /// AddDrive throws, so any path that reaches it fails the test.
        /// </summary>
        private class SignIn : IAddDriveFacade
        {
            private readonly bool _mSignedIn;

            public SignIn(bool signedIn) => _mSignedIn = signedIn;

            public List<Drive> Asked { get; } = new List<Drive>();

            public Task<bool> AuthenticateDrive(Drive drive)
            {
                Asked.Add(drive);
                return Task.FromResult(_mSignedIn);
            }

            public Task<bool> AddDrive(Drive drive, string password, bool isReauthentication) => throw new NotSupportedException();
        }

        /// <summary>
        /// Answers message boxes in queue order, cast to the caller's result type, and records each
        /// view model type.
        /// </summary>
        private class MessageBoxes : IWidgetMessageFacade
        {
            private readonly Queue<object> _mAnswers;

            public MessageBoxes(params object[] answers) => _mAnswers = new Queue<object>(answers);

            public List<Type> Asked { get; } = new List<Type>();

            public Task<TResult> ShowMessageBox<TViewModel, TResult>(TViewModel viewModel) where TViewModel : IWidgetMessageRequestClose<TResult>
            {
                Asked.Add(typeof(TViewModel));
                return Task.FromResult((TResult)_mAnswers.Dequeue());
            }
        }

        /// <summary>
        /// Reports the same count for any drive.
        /// </summary>
        private class PendingUploads : IGetNumberOfPendingSyncQuery
        {
            private readonly int _mCount;

            public PendingUploads(int count) => _mCount = count;

            public Task<Result<int>> Get(Drive drive) => Task.FromResult(Result.Ok(_mCount));
        }

        private class AppMode : IAppModeChecker
        {
            private readonly bool _mOffline;

            public AppMode(bool offline) => _mOffline = offline;

            public bool IsOffline() => _mOffline;
        }

        /// <summary>
        /// Throws, so a test fails if an action tries to build the configure-drive view.
        /// </summary>
        private class NoConfiguration : IFactory<ConfigureDriveViewModel, ConfigureDriveViewModelCreationParameters>
        {
            public ConfigureDriveViewModel Create(ConfigureDriveViewModelCreationParameters parameters) => throw new NotSupportedException();
        }
    }
}
