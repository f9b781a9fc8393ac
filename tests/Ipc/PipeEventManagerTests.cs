using System;
using WelraVik.IPC;
using Xunit;

namespace Tests.Ipc
{
    /// <summary>Core's event messages as EventPipeServer hands them to PipeEventManager.</summary>
    [Collection(CoreEvents.Name)]
    public class PipeEventManagerTests
    {
        [Fact]
        public void AnEventReachesItsSubscribersWithTheWholeMessage()
        {
            const string message = "{\"cmd\":\"connectedFolderChangedEvent\",\"ReturnCode\":0,\"Data\":{\"DriveId\":\"d1\"}}";
            string received = null;
            bool otherRaised = false;
            Action<string> handler = json => received = json;
            Action<string> other = _ => otherRaised = true;
            PipeEventManager.ConnectedFolderChanged += handler;
            PipeEventManager.ConnectedDrivesChangedEvent += other;
            try
            {
                PipeEventManager.ExecuteEvent(message);
            }
            finally
            {
                PipeEventManager.ConnectedFolderChanged -= handler;
                PipeEventManager.ConnectedDrivesChangedEvent -= other;
            }

            Assert.Equal(message, received);
            Assert.False(otherRaised);
        }

        [Theory]
        [InlineData("{\"cmd\":\"noSuchEvent\",\"Data\":{}}", "noSuchEvent")]
        [InlineData("{\"ReturnCode\":0,\"Data\":{}}", null)]
        public void AnUnknownEventThrows(string message, string name)
        {
            var e = Assert.Throws<CommandNotFoundException>(() => PipeEventManager.ExecuteEvent(message));
            Assert.Equal(name, e.CommandName);
            Assert.Equal(message, e.FullCommand);
        }
    }

    /// <summary>Tests that use PipeEventManager's static events or Core's command pipe run one at a time.</summary>
    [CollectionDefinition(Name)]
    public class CoreEvents
    {
        public const string Name = "Core link";
    }
}
