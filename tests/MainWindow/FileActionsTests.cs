/*
 * Tests the file actions popup from a menu definition written to a temporary folder and loaded by
 * FLUIStructureProvider. A FileLevelUILangEngine evaluates the menu for one selected item, and
 * FileLevelUIAdapter turns it into action view models. The lock action is then run against Core
 * over the pipe, and a browser action against a handler that records the HTTP request. Cau maps
 * the sign-in domain to a regional host. Tests that build browser actions first await
 * ProxySettingsRead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Tests.Ipc;
using WelraVik.application.CysavikActions;
using WelraVik.application.CysavikActions.Actions;
using WelraVik.application.CysavikActions.Adapters;
using WelraVik.application.CysavikActions.Model;
using WelraVik.application.CysavikActions.Services;
using WelraVik.application.CysavikActions.ViewModels;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>The file actions popup: the menu Core writes, turned into actions for a selection, and what the actions send.</summary>
    [Collection(CoreEvents.Name)]
    public class FileActionsTests
    {
        /// <summary>
        /// A URL action reads Core's proxy settings in the background until it has them; they are
        /// answered once here, so that no such read reaches a later test's Core.
        /// </summary>
        private static readonly Lazy<Task> ProxySettingsRead = new Lazy<Task>(async () =>
        {
            // The answer is queued before the read starts, then awaited so the one request is
            // consumed. Lazy makes this happen once for all tests in the class.
            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"proxy\":{\"mode\":0}}}");
            UCUtils.GetProxyURI();
            await core;
        });

        /// <summary>
        /// Covers a translated label, availability rules that look up item fields, a native action
        /// with an unknown functionality, a section only for folders, and a nested submenu.
        /// </summary>
        private const string Menu = @"{
  ""translations"": { ""en"": { ""open"": ""Open in browser"" } },
  ""sections"": [
    { ""items"": [
      { ""label"": { ""func"": ""TR"", ""args"": [ ""open"" ] }, ""referenceId"": ""open-web"",
        ""available"": { ""func"": ""EQ"", ""args"": [ { ""func"": ""LOOKUP"", ""args"": [ ""item"", ""type"" ] }, ""file"" ] },
        ""action"": { ""type"": ""browser"", ""recipe"": { ""handoff"": ""https://cloud.example/view"" } } },
      { ""label"": ""Lock"", ""referenceId"": ""lock"",
        ""available"": { ""func"": ""NOT"", ""args"": [ { ""func"": ""LOOKUP"", ""args"": [ ""item"", ""isLocked"" ] } ] },
        ""action"": { ""type"": ""native"", ""functionality"": ""LOCK"" } },
      { ""label"": ""Not in this version"", ""action"": { ""type"": ""native"", ""functionality"": ""NO_SUCH_FUNCTIONALITY"" } } ] },
    { ""items"": [ { ""label"": ""Folders only"", ""available"": { ""func"": ""EQ"", ""args"": [ { ""func"": ""LOOKUP"", ""args"": [ ""item"", ""type"" ] }, ""folder"" ] } } ] },
    { ""items"": [ { ""label"": ""Links"", ""sections"": [ { ""items"": [ { ""label"": ""Copy link"", ""action"": { ""type"": ""native"", ""functionality"": ""COPY_LINK"" } } ] } ] } ] }
  ]
}";

        [Fact]
        public async Task CoresMenuBecomesTheActionsOfTheSelection()
        {
            var engine = await EngineForMenu(new SelectedItemInfo { Path = "/Shared/Docs/a.txt" });

            var actions = new FileLevelUIAdapter(engine.Engine, new Cau()).ToCysavikActionViewModels(engine.Structure);

            // The folder-only section and the unknown native action are left out; sections are separated.
            Assert.Equal(new[] { "Open in browser", "Lock", null, "Links" }, actions.Select(a => (a as CysavikActionViewModel)?.Label));
            Assert.IsType<CysavikActionSeparatorViewModel>(actions[2]);
            Assert.IsType<FLUIBrowserAction>(((CysavikActionViewModel)actions[0]).Action);
            Assert.IsType<FLUINativeAction>(((CysavikActionViewModel)actions[1]).Action);
            // The Links item holds the nested section as its children.
            Assert.Equal("Copy link", ((CysavikActionViewModel)((CysavikActionViewModel)actions[3]).Children.Single()).Label);
        }

        [Fact]
        public async Task TheLockActionAsksCoreToLockTheSelection()
        {
            var engine = await EngineForMenu(new SelectedItemInfo { Path = "/Shared/Docs/a.txt" });
            // Index 1 is Lock: it is available because the item has no isLocked value set.
            var lockAction = (CysavikActionViewModel)new FileLevelUIAdapter(engine.Engine, new Cau()).ToCysavikActionViewModels(engine.Structure)[1];

            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"results\":[true]}}");
            await lockAction.Action.Execute(lockAction.ReferenceID);

            // The request uses the drive id from the event arguments and the selected item's path.
            Assert.Equal("{\"cmd\":\"lockFiles\",\"params\":{\"driveId\":\"d1\",\"paths\":[\"/Shared/Docs/a.txt\"]}}", await core);
        }

        [Fact]
        public async Task AMissingMenuFileIsAFailedStructure()
        {
            var folder = NewFolder();
            // The new folder is empty, so no menu file is found.
            Assert.True((await new FLUIStructureProvider(folder).Get("ann", "acme.cysavik.com")).IsFailed);
        }

        [Fact]
        public async Task ARelativeStageGoesToTheDomainsCurrentHostWithTheUsersToken()
        {
            await ProxySettingsRead.Value;
            var handler = new RecordingHandler(HttpStatusCode.OK);
            var engine = Engine(new SelectedItemInfo { Path = "/Shared/Docs/a.txt" });
            var action = new FLUIBrowserAction(Recipe("api/link", 200), engine, new Cau(), handler);

            await action.ExecuteStages(action.Steps);

            // The relative URL is resolved against the host Cau returns for the arguments' domain.
            // The Authorization header carries the decoded access token.
            Assert.Equal("https://eu.acme.example/api/link", handler.Request.RequestUri.ToString());
            Assert.Equal("OAUTH oauth_token=token-1,oauth_version=2.0", handler.Request.Headers.GetValues("Authorization").Single());
        }

        [Fact]
        public async Task AStageAnsweredWithAnotherCodeFailsTheAction()
        {
            await ProxySettingsRead.Value;
            var engine = Engine(new SelectedItemInfo { Path = "/Shared/Docs/a.txt" });
            var action = new FLUIBrowserAction(Recipe("api/link", 200), engine, new Cau(), new RecordingHandler(HttpStatusCode.Forbidden));

            // 403 is not among the expected codes, so the stage throws instead of returning.
            await Assert.ThrowsAsync<FLUIActionStageException>(() => action.ExecuteStages(action.Steps));
        }

        private static FLUILangRecipe Recipe(string url, int expectedCode) => new FLUILangRecipe
        {
            Handoff = "https://cloud.example/view",
            Steps = new List<UrlStage> { new UrlStage { Url = url, Type = UrlStage.MethodType.GET, ExpectedResponseCodes = new List<int> { expectedCode } } }
        };

        private static async Task<(FileLevelUILangEngine Engine, FileLevelUIStructure Structure)> EngineForMenu(SelectedItemInfo item)
        {
            await ProxySettingsRead.Value;
            var folder = NewFolder();
            // The provider names the file with Windows' separator, as Core writes it.
            File.WriteAllText(folder + "\\Menu_ann_acme.cysavik.com.json", Menu);
            var structure = await new FLUIStructureProvider(folder).Get("ann", "acme.cysavik.com");
            Assert.True(structure.IsSuccess);

            var engine = Engine(item);
            // Copies the loaded translations into the engine so TR labels resolve, for example
            // "open" to "Open in browser".
            engine.Translations = structure.Value.Translations;
            return (engine, structure.Value);
        }

        private static FileLevelUILangEngine Engine(SelectedItemInfo item)
        {
            var args = new ShowCysavikActionsMenuEventArgs
            {
                DriveID = "d1",
                Domain = "acme.example",
                UserName = "ann",
                EncodedAccessToken = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("token-1")),
                UserAgent = "WelraVik/1.0",
                XCysavikActionSource = "file-level-ui",
                WelraVikId = "w1",
                XCysavikApplicationLifecycleTrace = "t1",
                Items = new List<SelectedItemInfo> { item }
            };
            return new FileLevelUILangEngine(false) { ContextObject = new FLUIContextObject(args, new List<long> { 1, 0 }, new JObject()) };
        }

        private static string NewFolder()
        {
            // The "N" format writes the Guid without hyphens.
            var folder = Path.Combine(Path.GetTempPath(), "flui-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private class Cau : IGetCauAvailabilityWELNOVELQuery
        {
            public Task<IReadOnlyDictionary<string, string>> Get() => Task.FromResult<IReadOnlyDictionary<string, string>>(new Dictionary<string, string>());

            /// <summary>
            /// Only the domain used in the event arguments is remapped; every other domain resolves
            /// to itself.
            /// </summary>
            public string Resolve(string canonicalDomain) => canonicalDomain == "acme.example" ? "eu.acme.example" : canonicalDomain;

            public Task UpdateOrRemove(CauDomainEntry data) => Task.CompletedTask;
        }

        private class RecordingHandler : HttpClientHandler
        {
            private readonly HttpStatusCode _mStatus;

            public RecordingHandler(HttpStatusCode status)
            {
                _mStatus = status;
            }

            public HttpRequestMessage Request { get; private set; }

            /// <summary>
            /// Keeps the request and answers with the chosen status and an empty JSON body, without
            /// touching the network.
            /// </summary>
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Request = request;
                return Task.FromResult(new HttpResponseMessage(_mStatus) { Content = new StringContent("{}") });
            }
        }
    }
}
