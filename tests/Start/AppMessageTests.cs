using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Tests.Ipc;
using WelraVik.Cache;
using WelraVik.Cache.Services;
using WelraVik.IPC;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.Utils.MessageMediators;
using Xunit;

namespace Tests.Start
{
    /// <summary>App messages as App.SendAppMessage writes them and their receivers read them.</summary>
    [Collection(CoreEvents.Name)]
    public class AppMessageTests
    {
        [Fact]
        public void ServiceStartedLetsTheCollaborationSettingsFollowCoresDrives()
        {
            var cache = new CountingCache();
            var mediator = new UCMessageMediator();
            new CollaborationSettingsCacheRefresher(cache, mediator, new AppMessageCracker());
            const string drivesChanged = "{\"cmd\":\"connectedDrivesChangedEvent\",\"ReturnCode\":0,\"Data\":null}";

            PipeEventManager.ExecuteEvent(drivesChanged);
            Assert.Equal(0, cache.Clears);

            mediator.Send(AppMessageComposer.ComposeMessage("WELNOVELServiceStarted", null));
            PipeEventManager.ExecuteEvent(drivesChanged);
            Assert.Equal(2, cache.Clears);
        }

        [Fact]
        public void ParametersComeBackAsJsonTheReceiversParse()
        {
            var cracker = new AppMessageCracker();

            var tab = cracker.CrackMessage(AppMessageComposer.ComposeMessage("ShowTabInSettingsOverlay", new { tabName = "Drives" }));
            var none = cracker.CrackMessage(AppMessageComposer.ComposeMessage("HideWidgetWindow", null));

            Assert.Equal("ShowTabInSettingsOverlay", tab.Message);
            Assert.Equal("Drives", JObject.Parse(tab.Parameter)["tabName"].ToString());
            Assert.Equal("HideWidgetWindow", none.Message);
            Assert.Equal("", none.Parameter);
        }

        private class CountingCache : ICache<CollaborationModeSettings>
        {
            public int Clears { get; private set; }

            public CollaborationModeSettings Data => null;

            public event EventHandler DataChanged { add { } remove { } }

            public Task ClearCache()
            {
                Clears++;
                return Task.CompletedTask;
            }

            public Task Set(CollaborationModeSettings data) => Task.CompletedTask;
        }
    }
}
