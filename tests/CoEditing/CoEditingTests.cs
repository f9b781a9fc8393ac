/*
 * Runs CollaborationModeFacade, built from real factories, queries and handler providers, through
 * Core's co-editing events and commands. AnsweringFacade takes the place of the dialog service, so
 * each test decides how the user answers and can see every view model shown. Core's settings come
 * from CoreSettings, which gives drive d1 an Ask policy for two applications. Connected drives
 * come from the shared GetConnectedDrivesWELNOVELQuery singleton, which the constructor resets
 * before each test. Where Core should receive a command, CorePipeTests.Core.Answer is registered
 * before the action, and its task yields the JSON that was sent for the test to inspect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tests.Ipc;
using WelraVik.application.CollaborationMode;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.Factories;
using WelraVik.application.CollaborationMode.LimitationHandlers;
using WelraVik.application.CollaborationMode.LimitationHandlers.Handlers;
using WelraVik.application.CollaborationMode.Models;
using WelraVik.application.CollaborationMode.OfficeClosingHandlers;
using WelraVik.application.CollaborationMode.OfficeClosingHandlers.Handlers;
using WelraVik.application.CollaborationMode.Queries;
using WelraVik.application.CollaborationMode.ViewModels;
using WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors;
using WelraVik.application.Drives.Configurations.CollaborationMode.Factories;
using WelraVik.application.Drives.Configurations.CollaborationMode.Queries;
using WelraVik.Cache;
using WelraVik.FileUtils.Queries;
using WelraVik.IPC;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.IPC.Models.CollaborationMode.Limitations;
using WelraVik.IPC.Queries;
using WelraVik.Properties;
using Xunit;

namespace Tests.CoEditing
{
    /// <summary>
    /// Core's co-editing events and commands through CollaborationModeFacade built as App builds it; Core's
    /// settings come from the test, the user's answer to a dialog too.
    /// </summary>
    [Collection(CoreEvents.Name)]
    public class CoEditingTests
    {
        /// <summary>
        /// Lies under d1's mount point "/Shared"; the tests that use another drive or process rely
        /// on this path having no match there.
        /// </summary>
        private const string File = "/Shared/Docs/plan.docx";

        /// <summary>
        /// Process-wide singleton; the collection attribute keeps these tests from running in
        /// parallel with the other CoreEvents tests that share it and Core's pipe.
        /// </summary>
        private static readonly GetConnectedDrivesWELNOVELQuery Drives = GetConnectedDrivesWELNOVELQuery.Instance;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with d1 as the only
        /// connected drive, whatever an earlier test set.
        /// </summary>
        public CoEditingTests()
        {
            // Wait blocks because a constructor cannot await; Set must finish before any facade
            // looks up d1.
            Drives.Set(new List<Drive> { new Drive { DriveId = "d1", Letter = "X:", MountPoint = "/Shared", Username = "ann", Domain = "acme" } }).Wait();
        }

        /// <summary>
        /// UserCanOverwritePolicy is expected true because CoreSettings gives d1 UserCanOverwrite
        /// Yes.
        /// </summary>
        [Theory]
        [InlineData("start", typeof(StartCollaborationDialogViewModel))]
        [InlineData("join", typeof(JoinCollaborationDialogViewModel))]
        [InlineData("rejoin", typeof(RejoinCollaborationDialogViewModel))]
        [InlineData("startWithout", typeof(StartCollaborationWithoutDefaultAppDialogViewModel))]
        [InlineData("joinWithout", typeof(JoinCollaborationWithoutDefaultAppDialogViewModel))]
        [InlineData("rejoinWithout", typeof(RejoinCollaborationWithoutDefaultAppDialogViewModel))]
        public async Task EachEventPromptsWithItsDialogAboutTheLocalDocument(string kind, Type prompt)
        {
            // Every dialog is answered yes; only what the facade puts on the view model before
            // showing it is checked.
            var facade = new AnsweringFacade(_ => Task.FromResult<bool?>(true));

            // Passed in upper case, while the expected ProcessName is "winword.exe", so the
            // event's process name reaches the view model lower-cased.
            var result = await Raise(facade, kind, "d1", "WINWORD.EXE");
            // The expected DocumentPath is whatever GetLocalPathQuery returns for the same drive
            // and file, so the test does not fix the local layout itself.
            var localFolder = (await new GetLocalPathQuery(Drives).Get("d1", File)).Value;

            Assert.True(result.IsSuccess);
            var shown = Assert.Single(facade.Shown);
            Assert.IsType(prompt, shown);
            // Properties are read by name through reflection on the expected type, so one
            // assertion serves both dialog families.
            Assert.Equal(new object[] { "plan.docx", localFolder, "Microsoft Word", "winword.exe", true },
                new[] { "DocumentName", "DocumentPath", "LocalApplicationName", "ProcessName", "UserCanOverwritePolicy" }.Select(p => prompt.GetProperty(p).GetValue(shown)));
        }

        /// <summary>
        /// Rows: join answered yes saves policy 2 for winword.exe; rejoin answered no saves 0;
        /// startWithout answered yes saves 2 and prefers "gws" instead of the settings' "o365",
        /// because the dialog's CoEditCommand picked the last integration in Raise's list.
        /// </summary>
        [Theory]
        [InlineData("join", true, 2, "o365")]
        [InlineData("rejoin", false, 0, "o365")]
        [InlineData("startWithout", true, 2, "gws")]
        public async Task ARememberedAnswerBecomesTheDrivesPolicyForTheApplication(string kind, bool coEdit, int policy, string preferred)
        {
            // The answer sets flags on the view model before returning, as a user would tick
            // "remember" and pick an integration in the dialog.
            var facade = new AnsweringFacade(prompt =>
            {
                // Dialogs with a default app only need the remember flag; those without one also
                // need an integration chosen, here Integrations.Last(), which Raise lists as
                // "gws".
                if (prompt is CollaborationDialogViewModel withDefault)
                {
                    withDefault.ShouldSaveSetting = true;
                }
                else if (prompt is CollaborationWithoutDefaultAppDialogViewModel withoutDefault)
                {
                    withoutDefault.ShouldSaveSetting = true;
                    withoutDefault.CoEditCommand.Execute(withoutDefault.Integrations.Last());
                }

                return Task.FromResult<bool?>(coEdit);
            });
            // Registered before Raise so that Core's reply is waiting when the facade sends
            // updateCollabSettings; the task then yields the sent JSON.
            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":null}");

            var result = await Raise(facade, kind, "d1", "winword.exe");
            var sent = JObject.Parse(await core);

            Assert.True(result.IsSuccess);
            Assert.Equal("updateCollabSettings", (string)sent["cmd"]);
            Assert.Equal("d1", (string)sent["params"]["driveId"]);
            // The first entry is the application that was asked about. excel.exe keeps the 1 it
            // has as Ask in CoreSettings, so the drive's whole list is sent, not only the changed
            // entry.
            Assert.Equal(new[] { policy, 1 }, sent["params"]["settings"].Select(setting => (int)setting["policyId"]));
            Assert.Equal(preferred, (string)sent["params"]["preferredIntegration"]["appId"]);
        }

        [Fact]
        public async Task TheDrivesSettingsPageSavesAPolicyPerApplication()
        {
            // One CoreSettings instance feeds both the reading query and the save command, the
            // same wiring AnsweringFacade uses.
            var settings = new CoreSettings();
            // EmptyCache never holds data, so the page's settings come from CoreSettings.
            // GetDrivesWithSameUserAndDomainQuery reads the drive list the constructor set.
            var page = new CollaborationSettingsViewModelFactory(new GetApplicationsSettingsQuery(settings, new GetApplicationNameQuery()),
                    new SaveCollaborationSettingsWELNOVELCommand(settings, new EmptyCache()), new EmptyCache(), new GetDrivesWithSameUserAndDomainQuery(Drives))
                .Create(new CollaborationSettingsViewModelCreationParameters("d1"));
            // Awaited so that the applications loaded from CoreSettings are present before the
            // test looks one up.
            await page.Initialization;
            var excel = page.CollaborationApplications.Single(application => application.ApplicationId == "excel.exe");
            excel.SelectedCollaborationPolicy = excel.Items.Single(item => item.Value == CollaborationPolicy.AlwaysCoEdit);
            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":null}");

            // IsChanged turns true from this single policy edit, before anything is saved.
            Assert.True(page.IsChanged);
            Assert.True((await page.Save()).IsSuccess);
            var sent = JObject.Parse(await core)["params"];
            // Worked: winword.exe stays Ask (1) and excel.exe becomes AlwaysCoEdit (2); both
            // entries go out in CoreSettings' order.
            Assert.Equal(new[] { "winword.exe:1", "excel.exe:2" }, sent["settings"].Select(setting => setting["processName"] + ":" + setting["policyId"]));
            // The page does not touch the preferred integration, so CoreSettings' "o365" is sent
            // back unchanged.
            Assert.Equal("o365", (string)sent["preferredIntegration"]["appId"]);
        }

        [Fact]
        public async Task OneProgressWindowPerDocumentFollowsItsStatuses()
        {
            // The window's dialog task stays pending until SetResult, which stands for the user
            // keeping the window open.
            var closing = new TaskCompletionSource<bool?>();
            var facade = new AnsweringFacade(_ => closing.Task);

            // ShowJoiningProgressWindow returns while the window's dialog task is still pending;
            // otherwise this await would never finish.
            await facade.ShowJoiningProgressWindow(Progress(OpenCollaborationStatus.FileIsInUpload));
            // A second status for the same document updates the open window instead of showing
            // another, so Shown stays at one.
            await facade.ShowJoiningProgressWindow(Progress(OpenCollaborationStatus.ProcessCompleted));
            var window = Assert.IsType<OpeningCollaborationDialogViewModel>(Assert.Single(facade.Shown));
            Assert.Equal(Resources.CollabFileIsReadyForCoEditing_Text, window.OpeningCollaborationViewModel.StatusMessage);

            // Completing the dialog task counts as closing the window, so the next status for the
            // same document opens a new one.
            closing.SetResult(false);
            await facade.ShowJoiningProgressWindow(Progress(OpenCollaborationStatus.FileIsInDownload));
            Assert.Equal(2, facade.Shown.Count);
        }

        /// <summary>
        /// The provider picks by limitation type and the three flags. For SizeKB, an inactive
        /// session means start, an active one join, and isSelfCollab rejoin. The last SizeKB row
        /// shows that a self-collab from the context menu reaches the rejoin handler even with no
        /// active session. NoNetwork is chosen with every flag set.
        /// </summary>
        [Theory]
        [InlineData(LimitationType.SizeKB, false, false, false, typeof(FileTooBigStartLimitationHandler))]
        [InlineData(LimitationType.SizeKB, false, true, false, typeof(FileTooBigStartFromContextMenuLimitationHandler))]
        [InlineData(LimitationType.SizeKB, true, false, false, typeof(FileTooBigJoinLimitationHandler))]
        [InlineData(LimitationType.SizeKB, true, true, false, typeof(FileTooBigJoinFromContextMenuLimitationHandler))]
        [InlineData(LimitationType.SizeKB, true, false, true, typeof(FileTooBigRejoinLimitationHandler))]
        [InlineData(LimitationType.SizeKB, false, true, true, typeof(FileTooBigRejoinFromContextMenuLimitationHandler))]
        [InlineData(LimitationType.NoNetwork, true, true, true, typeof(NoNetworkLimitationHandler))]
        [InlineData(LimitationType.IntegrationNotAvailable, true, false, false, typeof(IntegrationNotAvailableLimitationHandler))]
        public void EachLimitHasItsHandler(LimitationType limitation, bool isSessionActive, bool isFromContextMenu, bool isSelfCollab, Type handler)
        {
            // The handlers are uninitialized instances from LimitationHandlers, which is enough
            // because only the chosen handler's type is compared.
            var chosen = LimitationHandlers().GetLimitationHandler(new LimitationHandlerProviderParametersDTO(limitation, isSessionActive, isFromContextMenu, isSelfCollab));

            Assert.IsType(handler, chosen.Value);
        }

        /// <summary>
        /// The upper-case "WINWORD.EXE" row shows that the process name is matched regardless of
        /// case.
        /// </summary>
        [Theory]
        [InlineData("WINWORD.EXE", typeof(WordClosingHandler))]
        [InlineData("excel.exe", typeof(ExcelClosingHandler))]
        [InlineData("powerpnt.exe", typeof(PowerPointClosingHandler))]
        public void EachOfficeApplicationHasItsClosingHandler(string processName, Type handler)
        {
            // A fresh provider for each row; its Word and Excel handlers get a real
            // GetLocalPathQuery over the drives the constructor set.
            var chosen = ClosingHandlers(new GetLocalPathQuery(Drives)).GetOfficeClosingHandler(new CloseCollaborationDocumentParametersDTO("d1", File, processName));

            Assert.IsType(handler, chosen.Value);
        }

        /// <summary>
        /// Rows: "start" on d2, which is not among the connected drives, and "joinWithout" for
        /// notepad.exe, which CoreSettings does not list for d1.
        /// </summary>
        [Theory]
        [InlineData("start", "d2", "winword.exe")]
        [InlineData("joinWithout", "d1", "notepad.exe")]
        public async Task WithoutItsDocumentOrApplicationNoPromptIsShown(string kind, string driveId, string processName)
        {
            var facade = new AnsweringFacade(_ => Task.FromResult<bool?>(true));

            // The event fails before any dialog is built, so the yes answer is never consulted.
            Assert.True((await Raise(facade, kind, driveId, processName)).IsFailed);
            Assert.Empty(facade.Shown);
        }

        /// <summary>
        /// Four failures, with no dialog shown: LackOfLimitations has no limitation handler,
        /// notepad.exe has no closing handler, the winword.exe handler's own failure surfaces as a
        /// single OfficeClosingError, and no progress window opens for notepad.exe.
        /// </summary>
        [Fact]
        public async Task WithoutAHandlerOrWindowTheEventFails()
        {
            var facade = new AnsweringFacade(_ => Task.FromResult<bool?>(true));

            Assert.True((await facade.LimitOccoured(new NoNetworkLimitCollaborationParametersDTO("d1", File, "winword.exe", false, LimitationType.LackOfLimitations, false, false))).IsFailed);
            // This is the message the provider's failure carries when no handler matches the
            // process name.
            Assert.Equal("No matching handler found.", (await facade.CloseCollaborationDocument(new CloseCollaborationDocumentParametersDTO("d1", File, "notepad.exe"))).Errors.Single().Message);
            Assert.IsType<OfficeClosingError>((await facade.CloseCollaborationDocument(new CloseCollaborationDocumentParametersDTO("d1", File, "winword.exe"))).Errors.Single());
            Assert.True((await facade.ShowJoiningProgressWindow(Progress(OpenCollaborationStatus.FileIsInUpload, "notepad.exe"))).IsFailed);
            Assert.Empty(facade.Shown);
        }

        /// <summary>
        /// The facade answers every dialog with false, which the command returns as data false;
        /// rows that show no dialog return null. Worked: the size row's 20480 KB shows as "20MB"
        /// (20480 / 1024 = 20). The lock row expects the owner's name followed by the mail in
        /// parentheses. The setup row expects the local path split into file name and folder, with
        /// the folder keeping its trailing slash.
        /// </summary>
        [Theory]
        [InlineData("showCollabErrorDialog", "{'errorDialogType':'noInternet'}", typeof(NetworkFailureCollaborationErrorDialogViewModel), "Network error", "false")]
        [InlineData("showCollabErrorDialog", "{'errorDialogType':'fileIsLocked','lockOwnerName':'Bo','lockOwnerMail':'bo@acme.example'}", typeof(FileIsLockedCollaborationErrorDialogViewModel), "Bo (bo@acme.example)", "false")]
        [InlineData("showCollabErrorDialog", "{'errorDialogType':'limitationEncountered','limitationData':{'limitationType':'SizeKB','limitValueInKB':20480}}", typeof(FileIsTooLargeCollaborationErrorDialogViewModel), "20MB", "false")]
        [InlineData("showCollabErrorDialog", "{'errorDialogType':'limitationEncountered','limitationData':{'limitationType':'NoNetwork'}}", null, null, "null")]
        [InlineData("showCollabErrorDialog", "{'errorDialogType':'dontSend'}", null, null, "null")]
        [InlineData("showCollabSetupRequired", "{'localFileNameWithPath':'/home/ann/X/Docs/plan.docx'}", typeof(ShowCollabSetupRequiredDialogViewModel), "plan.docx|/home/ann/X/Docs/", "null")]
        public void CoresCommandShowsTheDialogOfItsErrorAndAnswersWithIt(string command, string parameters, Type dialog, string text, string data)
        {
            var facade = new AnsweringFacade(_ => Task.FromResult<bool?>(false));

            // Runs synchronously through the dispatcher and the facade; the row's single quotes
            // become double quotes there.
            var reply = Command(facade, command, parameters);

            // error is 0 even in the rows where no dialog is shown.
            Assert.Equal(0, (int)reply["error"]);
            Assert.Equal(data, reply["data"].ToString(Formatting.None));
            // SingleOrDefault also asserts that at most one dialog was shown; a null expected type
            // means none.
            Assert.Equal(dialog, facade.Shown.SingleOrDefault()?.GetType());
            if (dialog != null)
            {
                // All string properties of the dialog are joined with "|" and searched, so the
                // expected text may span two adjacent properties, as in the setup row.
                Assert.Contains(text, string.Join("|", dialog.GetProperties().Where(p => p.PropertyType == typeof(string)).Select(p => p.GetValue(facade.Shown[0]))));
            }
        }

        /// <summary>
        /// Start with a 30-second timeout: both calls reply true and the prompt is shown once, so
        /// the second call reuses the kept decision. Join with isSelfCollab true shows the rejoin
        /// prompt; with a zero timeout it times out, both calls reply null, and each call asks
        /// again because nothing is kept for zero seconds.
        /// </summary>
        [Theory]
        [InlineData("getStartCollabUserDecision", 1, 30, "true", typeof(StartCollaborationDialogViewModel))]
        [InlineData("getJoinCollabUserDecision", 2, 0, "null", typeof(RejoinCollaborationDialogViewModel))]
        public void TheUsersDecisionAnswersCoreWithinItsTimeoutAndIsKeptThatLong(string command, int asked, int timeoutInSeconds, string data, Type prompt)
        {
            // The user answers the start prompt at once and never the rejoin prompt.
            var facade = new AnsweringFacade(viewModel => viewModel is StartCollaborationDialogViewModel
                ? Task.FromResult<bool?>(true)
                : new TaskCompletionSource<bool?>().Task);
            // The file name includes the command, so the two rows use different documents, and a
            // decision one row keeps in the process-wide CollabUserDecisionCache.Instance cannot
            // answer the other.
            var parameters = JsonConvert.SerializeObject(new
            {
                driveId = "d1", localFileNameWithPath = "/home/ann/X/Docs/" + command + ".docx", processName = "WINWORD.EXE", applicationName = "Word Online",
                isOfficeStorageAdded = true, timeoutInSeconds, fullName = "Bo", email = "bo@acme.example", isSelfCollab = true,
            });

            // Two identical commands in a row; the second shows whether the first decision was
            // reused.
            var replies = new[] { Command(facade, command, parameters), Command(facade, command, parameters) };

            Assert.All(replies, reply => Assert.Equal(data, reply["data"].ToString(Formatting.None)));
            Assert.Equal(asked, facade.Shown.Count);
            Assert.IsType(prompt, facade.Shown[0]);
            var shown = (CollaborationDialogViewModel)facade.Shown[0];
            // DocumentPath is the folder with its trailing slash. ApplicationName is the one
            // passed in the command, separate from the local application's display name.
            Assert.Equal(new object[] { command + ".docx", "/home/ann/X/Docs/", "Microsoft Word", "Word Online", true },
                new object[] { shown.DocumentName, shown.DocumentPath, shown.LocalApplicationName, shown.ApplicationName, shown.ShowCollabProviderCallout });
        }

        /// <summary>
        /// Builds Core's command text by hand. Execute returns the reply as JSON text, which is
        /// parsed for the assertions.
        /// </summary>
        private static JObject Command(ICollaborationModeFacade facade, string command, string parameters) =>
            JObject.Parse(new CoreToClientCommandDispatcher(facade, null, new UiThread()).Execute(
                "{\"cmd\":\"" + command + "\",\"params\":" + parameters.Replace('\'', '"') + "}"));

        /// <summary>
        /// Maps a test's kind to a facade event. Any kind not listed falls to the default branch,
        /// which serves both joinWithout and rejoinWithout.
        /// </summary>
        private static Task<Result> Raise(ICollaborationModeFacade facade, string kind, string driveId, string processName)
        {
            // Two integrations in a fixed order; a test that picks Integrations.Last() gets "gws".
            var integrations = new List<IntegrationDTO>
            {
                new IntegrationDTO("i1", "o365", "Office", "Word Online", "https://icons.example/o365.png", null, null),
                new IntegrationDTO("i2", "gws", "Workspace", "Docs", "https://icons.example/gws.png", null, null),
            };
            switch (kind)
            {
                case "start":
                    return facade.StartCollaboration(new StartCollaborationParametersDTO(driveId, File, "f1", "o365", "i1", processName, false, "Word Online", true));
                case "join":
                case "rejoin":
                    // join and rejoin differ only in the last flag, which is true for rejoin.
                    return facade.JoinCollaboration(new JoinCollaborationParametersDTO(driveId, File, "f1", "o365", "i1", processName, true, "Bo", "bo@acme.example", "Word Online", true, kind == "rejoin"));
                case "startWithout":
                    return facade.StartCollaborationWithoutDefaultApp(new StartCollaborationWithoutDefaultAppParametersDTO(driveId, File, "f1", processName, false, integrations));
                default:
                    return facade.JoinCollaborationWithoutDefaultApp(new JoinCollaborationWithoutDefaultAppParametersDTO(driveId, File, "f1", processName, true, "Bo", "bo@acme.example", kind == "rejoinWithout", integrations));
            }
        }

        /// <summary>
        /// Every progress event concerns d1's File; only the status and, where a test needs it, the
        /// process name vary.
        /// </summary>
        private static CollaborationProgressParametersDTO Progress(OpenCollaborationStatus status, string processName = "winword.exe") =>
            new CollaborationProgressParametersDTO("d1", File, "f1", "o365", "i1", processName, true, status);

        /// <summary>
        /// The limitation handlers need an IDialogService, which cannot be implemented under Mono;
        /// the provider only tells them apart by type.
        /// </summary>
        private static LimitationHandlerProvider LimitationHandlers() => new LimitationHandlerProvider(new[]
        {
            typeof(FileTooBigStartLimitationHandler), typeof(FileTooBigStartFromContextMenuLimitationHandler),
            typeof(FileTooBigJoinLimitationHandler), typeof(FileTooBigJoinFromContextMenuLimitationHandler),
            typeof(FileTooBigRejoinLimitationHandler), typeof(FileTooBigRejoinFromContextMenuLimitationHandler),
            typeof(NoNetworkLimitationHandler), typeof(IntegrationNotAvailableLimitationHandler),
        }.Select(type => (ILimitationHandler)FormatterServices.GetUninitializedObject(type)).ToList());

        /// <summary>
        /// The Word and Excel handlers each get their own ReadOnlyDialogHandler;
        /// PowerPointClosingHandler takes only the local path query.
        /// </summary>
        private static OfficeClosingHandlerProvider ClosingHandlers(IGetLocalPathQuery getLocalPathQuery) => new OfficeClosingHandlerProvider(new IOfficeClosingHandler[]
        {
            new WordClosingHandler(getLocalPathQuery, new ReadOnlyDialogHandler()),
            new ExcelClosingHandler(getLocalPathQuery, new ReadOnlyDialogHandler()),
            new PowerPointClosingHandler(getLocalPathQuery),
        });

        /// <summary>
        /// The facade as App builds it, but the user answers its dialogs (IDialogService's message-box
        /// members use WPF types, so no dialog service can be made under Mono).
        /// </summary>
        private class AnsweringFacade : CollaborationModeFacade
        {
            /// <summary>
            /// Decides the dialog result from the view model; a task that never completes models a
            /// user who never answers.
            /// </summary>
            private readonly Func<object, Task<bool?>> _mAnswer;

            /// <summary>
            /// Builds one GetLocalPathQuery, GetApplicationNameQuery and CoreSettings and hands
            /// them to the private constructor, so the collaborators below share the same
            /// instances.
            /// </summary>
            public AnsweringFacade(Func<object, Task<bool?>> answer)
                : this(answer, new GetLocalPathQuery(Drives), new GetApplicationNameQuery(), new CoreSettings())
            {
            }

            /// <summary>
            /// localPath, names and settings are each passed to several collaborators, so the
            /// closing handlers, the settings query and the save command read the same data.
            /// CollabUserDecisionCache.Instance is process-wide, so a kept decision outlives one
            /// facade.
            /// </summary>
            private AnsweringFacade(Func<object, Task<bool?>> answer, IGetLocalPathQuery localPath, IGetApplicationNameQuery names, IGetCollaborationModeSettingsQuery settings)
                : base(null, new StartCollaborationDialogViewModelFactory(), new JoinCollaborationDialogViewModelFactory(),
                    new RejoinCollaborationDialogViewModelFactory(), new StartCollaborationWithoutDefaultAppDialogViewModelFactory(),
                    new JoinCollaborationWithoutDefaultAppDialogViewModelFactory(), new RejoinCollaborationWithoutDefaultAppDialogViewModelFactory(),
                    new OpeningCollaborationDialogViewModelFactory(null), LimitationHandlers(), ClosingHandlers(localPath), localPath, names,
                    new GetCollaborationDialogDelayQuery(Drives), new GetApplicationsSettingsQuery(settings, names),
                    new SaveCollaborationSettingsWELNOVELCommand(settings, new EmptyCache()),
                    new CollaborationErrorDialogViewModelFactory(new GetCollabDetailsForFileWELNOVELQuery()),
                    new ShowCollabSetupRequiredDialogViewModelFactory(), CollabUserDecisionCache.Instance)
            {
                _mAnswer = answer;
            }

            /// <summary>
            /// Every view model passed to ShowDialog, in order, including those that later time
            /// out; tests read its count to see whether a prompt was reused.
            /// </summary>
            public List<object> Shown { get; } = new List<object>();

            /// <summary>As the dialog service: past its timeout the dialog closes with TimeoutException.</summary>
            protected override async Task<bool?> ShowDialog<TViewModel>(TViewModel viewModel, TimeSpan? timeout)
            {
                // Recorded before the answer is requested, so a prompt counts as shown even when
                // it times out.
                Shown.Add(viewModel);
                var answer = _mAnswer(viewModel);
                // Worked: with a zero timeout, Task.Delay finishes at once and a pending answer
                // loses the race, so TimeoutException is thrown. With no timeout, the answer is
                // awaited however long it takes.
                if (timeout.HasValue && await Task.WhenAny(answer, Task.Delay(timeout.Value)) != answer)
                {
                    throw new TimeoutException();
                }

                // Awaiting the task itself passes on its result, or its exception if the answer
                // failed.
                return await answer;
            }
        }

        /// <summary>Core's co-editing settings: drive d1 asks for Word and Excel, prefers "o365".</summary>
        private class CoreSettings : IGetCollaborationModeSettingsQuery
        {
            /// <summary>
            /// Builds a new settings object on every call, so a change one consumer makes is not
            /// seen by the next call. Only d1 has settings.
            /// </summary>
            public Task<Result<CollaborationModeSettings>> Get()
            {
                // The same instance is both the preferred integration and the only available one.
                var office = new CollabIntegrationData { AppId = "o365", AppName = "Office", EditorName = "Word Online" };
                return Task.FromResult(Result.Ok(new CollaborationModeSettings
                {
                    DrivesSettings = new Dictionary<string, CollaborationDriveSettings>
                    {
                        ["d1"] = new CollaborationDriveSettings
                        {
                            Settings = new List<CollaborationModeApplicationSettings>
                            {
                                new CollaborationModeApplicationSettings { ProcessName = "winword.exe", PolicyId = CollaborationPolicy.Ask },
                                new CollaborationModeApplicationSettings { ProcessName = "excel.exe", PolicyId = CollaborationPolicy.Ask },
                            },
                            PreferredIntegration = office,
                            AvailableIntegrations = new List<CollabIntegrationData> { office },
                            UserCanOverwrite = UserCanOverwriteCollaborationPolicy.Yes,
                        },
                    },
                }));
            }
        }

        /// <summary>
        /// Data is always null, so consumers find nothing cached. Set and ClearCache do nothing,
        /// and DataChanged drops its handlers, so no change is ever signalled.
        /// </summary>
        private class EmptyCache : ICache<CollaborationModeSettings>
        {
            public CollaborationModeSettings Data => null;

            public event EventHandler DataChanged { add { } remove { } }

            public Task ClearCache() => Task.CompletedTask;

            public Task Set(CollaborationModeSettings data) => Task.CompletedTask;
        }
    }
}
