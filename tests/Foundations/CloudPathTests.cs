using WelraVik.application.ConnectedFolders.DTOs;
using WelraVik.application.PreviewLevelUi;
using WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders;
using Xunit;

namespace Tests.Foundations
{
    /// <summary>How local drive paths become cloud paths, and back, where the UI sends or shows them.</summary>
    public class CloudPathTests
    {
        [Theory]
        [InlineData("Drive", @"C:\Docs\", "/Drive/Docs")]
        [InlineData("", @"C:\", "/")]
        [InlineData(null, @"E:\a.txt", "/a.txt")]
        [InlineData(@"\Shared\Team\", @"E:\Plans\q1.xlsx", "/Shared/Team/Plans/q1.xlsx")]
        public void PreviewSelectionAddressesItemsUnderTheMountPoint(string mountPoint, string localPath, string cloudPath)
        {
            var selection = PreviewSelection.From(new[] { localPath }, null, mountPoint);

            Assert.Equal(cloudPath, selection.ToCloudPath(localPath));
        }

        [Fact]
        public void ConnectedFolderShowsTheCloudPathAndDisconnectsWithTheWindowsOne()
        {
            var toolTip = new ConnectedFolderToolTipViewModel(@"E:\Shared\Team\", "Work", @"C:\Users\me\Team");
            var disconnect = new DisconnectParametersDTO("d1", @"C:\Users\me\Team", "/Shared/Team");

            Assert.Equal("/Shared/Team", toolTip.RemotePath);
            Assert.Equal(@"\Shared\Team", disconnect.RemotePathWinFormat);
        }
    }
}
