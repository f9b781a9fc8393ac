/*
 * Checks that CollaborationSettingsCacheRefresher clears its cache on Core's drives-changed event
 * only after the app has announced the service start through the mediator. The class joins the
 * CoreEvents collection, so xUnit does not run it in parallel with other tests that raise events
 * through the static PipeEventManager.
 */
using System;
using System.Threading.Tasks;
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
            // CountingCache only counts ClearCache calls; its Data is always null and DataChanged
            // ignores handlers.
            var cache = new CountingCache();
            var mediator = new UCMessageMediator();
            new CollaborationSettingsCacheRefresher(cache, mediator, new AppMessageCracker());
            const string drivesChanged = "{\"cmd\":\"connectedDrivesChangedEvent\",\"ReturnCode\":0,\"Data\":null}";

            PipeEventManager.ExecuteEvent(drivesChanged);
            // Before the start message, the refresher must ignore the drives event completely.
            Assert.Equal(0, cache.Clears);

            mediator.Send(AppMessageComposer.ComposeMessage("WELNOVELServiceStarted", null));
            PipeEventManager.ExecuteEvent(drivesChanged);
            // Two clears are expected from the start message and the following event together.
            Assert.Equal(2, cache.Clears);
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
