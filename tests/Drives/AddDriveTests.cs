/*
 * Drives AddDriveViewModel with the real AddDriveWELNOVELCommand, so sign-in goes to Core over the
 * pipe. There CorePipeTests.Core.Answer supplies Core's reply and yields the exact command text
 * sent. The tests check the addDrive JSON, the error text each reply status maps to, the window's
 * Result, and the local checks that stop an incomplete sign-in before anything is sent.
 */
using System.Threading.Tasks;
using Tests.Ipc;
using WelraVik.application.Drives.Commands;
using WelraVik.application.Drives.ViewModels;
using WelraVik.IPC.Models;
using Xunit;

namespace Tests.Drives
{
    /// <summary>The add-drive window's sign-in through Core, and signing a known drive in again.</summary>
    [Collection(CoreEvents.Name)]
    public class AddDriveTests
    {
        [Fact]
        public async Task CoreSignsTheUserInAndARefusedPasswordIsShown()
        {
            // The domain has surrounding spaces, which the sent command shows trimmed; a new drive
            // goes out with a null driveId.
            var window = new AddDriveViewModel(null, "", false, false, new AddDriveWELNOVELCommand()) { Domain = " acme.example ", Username = "ann", Password = "wrong" };

            // Registered before Continue so the reply is ready. NOT_AUTHORIZED maps to the
            // password message, and Result stays false.
            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"statusCode\":\"NOT_AUTHORIZED\"}}");
            await window.Continue();
            Assert.Equal("{\"cmd\":\"addDrive\",\"params\":{\"driveId\":null,\"domain\":\"acme.example\",\"username\":\"ann\",\"password\":\"wrong\"}}", await core);
            Assert.Equal("Enter a valid password.", window.ErrorText);
            Assert.False(window.Result);

            // The same window is reused: a new password and a SUCCESS reply clear the earlier
            // error and set Result true.
            core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"statusCode\":\"SUCCESS\",\"letter\":\"W:\"}}");
            window.Password = "secret";
            await window.Continue();
            await core;
            Assert.Null(window.ErrorText);
            Assert.True(window.Result);
        }

        /// <summary>
        /// Each row fails on one field, checked in the order domain, user name, password; a user
        /// name of spaces counts as empty. No Core answer is registered, as nothing should be sent.
        /// </summary>
        [Theory]
        [InlineData("", "ann", "x", false, "Enter a valid domain.")]
        [InlineData("acme.example", " ", "x", false, "Enter a valid user name.")]
        [InlineData("acme.example", "ann", "", false, "Enter a valid password.")]
        public async Task AnIncompleteSignInIsNotSent(string domain, string user, string password, bool singleSignOn, string error)
        {
            var window = new AddDriveViewModel(null, password, false, singleSignOn, new AddDriveWELNOVELCommand()) { Domain = domain, Username = user };

            await window.Continue();

            Assert.Equal(error, window.ErrorText);
            // IsBusy is false afterwards as well as Result.
            Assert.False(window.IsBusy || window.Result);
        }

        [Fact]
        public async Task AKnownDriveSignsInAgainUnderItsIdAndWithSingleSignOnWithoutPassword()
        {
            var drive = new Drive { DriveId = "d1", Domain = "acme.example", Username = "ann" };
            // For a known drive, CanChangeAccount is false and its driveId goes into the command.
            var window = new AddDriveViewModel(drive, "", true, true, new AddDriveWELNOVELCommand());

            // AIRPLANE_MODE maps to the no-internet message.
            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"statusCode\":\"AIRPLANE_MODE\"}}");
            await window.Continue();

            // password is null for this sign-in, which has single sign-on set.
            Assert.Equal("{\"cmd\":\"addDrive\",\"params\":{\"driveId\":\"d1\",\"domain\":\"acme.example\",\"username\":\"ann\",\"password\":null}}", await core);
            Assert.False(window.CanChangeAccount);
            Assert.Equal("There is no internet connection. Connect and try again.", window.ErrorText);
        }
    }
}
