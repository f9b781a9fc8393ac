/*
 * Tests UCSettingsPreferencesVM with fakes for its prompts and tab requests, and with Core
 * scripted over the pipe for loading preferences. MessageBoxes answers prompts from a queue and
 * records the type of each one shown. One test loads the preferences, edits one, and checks that
 * leaving is refused while the user declines and that the edit is dropped once the user agrees.
 * The other checks that Save refuses bad input and reports why in StatusMessage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tests.Ipc;
using WelraVik.application.Settings;
using WelraVik.application.Settings.Model;
using WelraVik.application.Settings.ViewModels;
using WelraVik.application.WidgetMessageBox;
using WelraVik.application.WidgetMessageBox.ViewModels.SettingsPreferences;
using WelraVik.IPC.Models;
using Xunit;

namespace Tests.Drives
{
    /// <summary>
    /// The preferences tab: leaving it with unsaved changes asks first (the settings view model
    /// switches tabs only when the tab agrees; it holds WPF images Mono cannot load), and what
    /// Core would not take is refused.
    /// </summary>
    [Collection(CoreEvents.Name)]
    public class SettingsTests
    {
        [Fact]
        public async Task UnsavedPreferencesKeepTheTabUntilTheUserAgreesToDropThem()
        {
            // The first prompt is declined and the second accepted; a third prompt would empty the
            // queue and fail the test.
            var boxes = new MessageBoxes(false, true);
            var preferences = new UCSettingsPreferencesVM(boxes, new Tab());

            // The loaded upload limit is 100, which the test later expects to be restored.
            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"throttling\":{\"uploadLimit\":100,\"downloadLimit\":0},\"openFileLinkPolicy\":1}}");
            await preferences.OnTabOpened();
            await core;
            // With no edits, leaving is allowed without a prompt; only the two prompts after the
            // edit appear in Asked.
            Assert.True(await preferences.CanNavigateAway());
            preferences.UploadLimit = "250";

            // A declined prompt keeps the edited value; the accepted one at the next call restores
            // 100 and clears IsChanged.
            Assert.False(await preferences.CanNavigateAway());
            Assert.Equal("250", preferences.UploadLimit);
            Assert.True(await preferences.CanNavigateAway());
            Assert.Equal("100", preferences.UploadLimit);
            Assert.False(preferences.IsChanged);
            // The policy loaded as 1 is expected to read back as OPEN_FILE.
            Assert.Equal(OpenFileLinkPolicy.OPEN_FILE, preferences.OpenFileLinkPolicy);
            Assert.Equal(new[] { typeof(CanNavigateAwayWidgetMessageBoxViewModel), typeof(CanNavigateAwayWidgetMessageBoxViewModel) }, boxes.Asked);
        }

        /// <summary>
        /// The cases are a fractional speed limit, a proxy without a port, and credentials turned
        /// on with a user name but no password.
        /// </summary>
        [Theory]
        [InlineData("1.5", false, "", false, "Enter the speed limits as whole numbers.")]
        [InlineData("", true, "proxy.example", false, "Enter the proxy server as host:port.")]
        [InlineData("", true, "proxy.example:8080", true, "Enter the proxy user name and password.")]
        public async Task PreferencesCoreWouldNotTakeAreNotSent(string uploadLimit, bool useProxy, string proxy, bool useCredentials, string refusal)
        {
            var preferences = new UCSettingsPreferencesVM(new MessageBoxes(), new Tab())
            {
                UploadLimit = uploadLimit, UseProxy = useProxy, ProxyServer = proxy, UseProxyCredentials = useCredentials, ProxyUsername = "ann"
            };

            // No Core answer is queued, and Save is expected to return false after local
            // validation.
            Assert.False(await preferences.Save());
            Assert.Equal(refusal, preferences.StatusMessage);
        }

        /// <summary>Answers each message box in turn and records which were shown.</summary>
        private class MessageBoxes : IWidgetMessageFacade
        {
            private readonly Queue<bool> _mAnswers;

            public MessageBoxes(params bool[] answers) => _mAnswers = new Queue<bool>(answers);

            public List<Type> Asked { get; } = new List<Type>();

            public Task<TResult> ShowMessageBox<TViewModel, TResult>(TViewModel viewModel) where TViewModel : IWidgetMessageRequestClose<TResult>
            {
                Asked.Add(typeof(TViewModel));
                // Dequeue throws when the queue is empty, and the cast only works when TResult is
                // bool.
                return Task.FromResult((TResult)(object)_mAnswers.Dequeue());
            }
        }

        private class Tab : ISettingsTabRequest
        {
            public void RequestTab(Tabs tab)
            {
            }
        }
    }
}
