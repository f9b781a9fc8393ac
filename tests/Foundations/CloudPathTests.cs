/*
 * Checks that ToCloudPath drops the drive letter, joins the rest under the mount point with
 * forward slashes, and maps a drive root with an empty mount point to "/".
 */
using WelraVik.application.PreviewLevelUi;
using Xunit;

namespace Tests.Foundations
{
    /// <summary>How local drive paths become cloud paths under the drive's mount point.</summary>
    public class CloudPathTests
    {
        [Theory]
        [InlineData("", @"C:\", "/")]
        [InlineData(@"\Shared\Team\", @"E:\Plans\q1.xlsx", "/Shared/Team/Plans/q1.xlsx")]
        public void PreviewSelectionAddressesItemsUnderTheMountPoint(string mountPoint, string localPath, string cloudPath)
        {
            // The second argument is null; only the local path and the mount point vary.
            var selection = PreviewSelection.From(new[] { localPath }, null, mountPoint);

            Assert.Equal(cloudPath, selection.ToCloudPath(localPath));
        }
    }
}
