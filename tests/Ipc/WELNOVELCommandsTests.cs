using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelraVik.IPC;
using Xunit;

namespace Tests.Ipc
{
    /// <summary>The command messages sent to Core.</summary>
    public class WELNOVELCommandsTests
    {
        [Fact]
        public void BuildCmdWritesTheSameEnvelopeAsEDCommandObjectLeavingNullsOut()
        {
            Assert.Equal("{\"cmd\":\"getAgenticCliInstallState\"}", WELNOVELCommands.BuildCmd("getAgenticCliInstallState"));
            Assert.Equal("{\"cmd\":\"getDrives\",\"params\":{}}", WELNOVELCommands.BuildCmd("getDrives", "{ }"));
            Assert.Equal("{\"cmd\":\"getConnectedFolders\",\"params\":{\"driveId\":\"d1\",\"details\":true}}",
                WELNOVELCommands.BuildCmd("getConnectedFolders", new JObject(new JProperty("driveId", "d1"), new JProperty("details", true))));

            // As UpdateSettingsWELNOVELCommand sends its settings: a setting left null is not sent.
            var command = new WELNOVELCommands.EDCommandObject<WELNOVELCommands.SyncDrives> { Cmd = "getSyncState", Param = new WELNOVELCommands.SyncDrives() };
            Assert.Equal(WELNOVELCommands.BuildCmd("getSyncState", "{}"),
                JsonConvert.SerializeObject(command, Formatting.None, WELNOVELCommands.IgnoreNullValuesSetting));
        }

        [Theory]
        [InlineData(10, new[] { 4, 4, 4, 12, 1 }, "4,4|4|12|1")]
        [InlineData(10, new[] { 5, 5, 5 }, "5,5|5")]
        public void PathsBatchesKeepEachBatchWithinTheBudget(int maxBytes, int[] sizes, string expected)
        {
            var items = new JArray(sizes);
            var batches = WELNOVELCommands.PathsBatches<JArray, JToken>(items, maxBytes, item => (int)item);
            Assert.Equal(expected, string.Join("|", batches.Select(batch => string.Join(",", batch))));
        }
    }
}
