/*
 * Calls Validate on options objects built in memory, with no parsing, pipe or console. Each test
 * checks IsSuccess or IsFailed and, where the options derive values from their input, those values
 * too. The cases mark the edges of each rule: bad letters, sizes and words, letter case of
 * accepted values, and zero or absent values.
 */
using evvelor.Models;
using Xunit;

namespace Tests.Cli
{
    /// <summary>The Validate rules of the verbs, checked before anything is sent to Core.</summary>
    public class ValidationTests
    {
        [Fact]
        public void AddChecksLetterTypeAndStorageSync()
        {
            Assert.True(new AddDriveOptions { DriveLetter = "ZZ" }.Validate().IsFailed);
            Assert.True(new AddDriveOptions { DriveType = "fast" }.Validate().IsFailed);
            Assert.True(new AddDriveOptions { StorageSync = "maybe" }.Validate().IsFailed);
            // Type 'ABC' and storage sync 'OFF' are accepted in upper case, and storage sync off
            // leaves UseTurbo false.
            var off = new AddDriveOptions { DriveLetter = "Z", DriveType = "ABC", StorageSync = "OFF" };
            Assert.True(off.Validate().IsSuccess);
            Assert.False(off.UseTurbo);
        }

        [Fact]
        public void UpdateNeedsSomethingToUpdateAndAValidLetterAndSize()
        {
            // A label alone fails, because at least one field to change is needed.
            Assert.True(new UpdateDriveOptions { Label = "a" }.Validate().IsFailed);
            Assert.True(new UpdateDriveOptions { Label = "a", DriveLetter = "1" }.Validate().IsFailed);
            // Cache sizes of zero or below fail, so a size has to be positive.
            Assert.True(new UpdateDriveOptions { Label = "a", AbcCacheSize = "0" }.Validate().IsFailed);
            Assert.True(new UpdateDriveOptions { Label = "a", AbcCacheSize = "-5" }.Validate().IsFailed);
            Assert.True(new UpdateDriveOptions { Label = "a", StorageSync = "off" }.Validate().IsSuccess);
            // A lower-case letter passes, while a digit does not.
            Assert.True(new UpdateDriveOptions { Label = "a", DriveLetter = "y" }.Validate().IsSuccess);
        }

        [Fact]
        public void SyncAndConnectFolderTakeExactlyOneAction()
        {
            Assert.True(new SyncOptions { Label = "a" }.Validate().IsFailed);
            Assert.True(new SyncOptions { Label = "a", ClearAll = true, Add = "x" }.Validate().IsFailed);
            Assert.True(new SyncOptions { Label = "a", ClearAll = true, Add = "" }.Validate().IsFailed);
            Assert.True(new SyncOptions { Label = "a", Remove = "/x" }.Validate().IsSuccess);

            // A folder connection takes Add or Remove but not both, adding also needs a
            // RemotePath, and AsChild is refused together with Remove.
            Assert.True(new ConnectFolderOptions { Label = "a", Add = "C:\\x", Remove = "C:\\y" }.Validate().IsFailed);
            Assert.True(new ConnectFolderOptions { Label = "a", Add = "C:\\x" }.Validate().IsFailed);
            Assert.True(new ConnectFolderOptions { Label = "a", Remove = "C:\\x", AsChild = true }.Validate().IsFailed);
            var add = new ConnectFolderOptions { Label = "a", Add = "C:\\x", RemotePath = "/Shared/x" };
            Assert.True(add.Validate().IsSuccess);
            // On success the action becomes Type 'add', with Add as LocalPath.
            Assert.Equal(("add", "C:\\x"), (add.Type, add.LocalPath));
        }

        [Fact]
        public void ConnectionProxyNeedsServerAndPort()
        {
            // With 'proxy', both Server and a nonzero Port are needed; 'direct' is refused, while
            // 'noproxy' and upper-case 'PROXY' pass.
            Assert.True(new ConnectionOptions { Value = "proxy", Server = "p" }.Validate().IsFailed);
            Assert.True(new ConnectionOptions { Value = "proxy", Server = "p", Port = "0" }.Validate().IsFailed);
            Assert.True(new ConnectionOptions { Value = "direct" }.Validate().IsFailed);
            Assert.True(new ConnectionOptions { Value = "PROXY", Server = "p", Port = "8080" }.Validate().IsSuccess);
            Assert.True(new ConnectionOptions { Value = "noproxy" }.Validate().IsSuccess);
        }

        /// <summary>
        /// Each limit must be 0 or at least 25, so 10 fails and 25 passes; 4294967295 (2^32−1)
        /// passes, 4294967296 fails, and giving neither limit fails.
        /// </summary>
        [Theory]
        [InlineData(10L, null, false)]
        [InlineData(25L, null, true)]
        [InlineData(0L, 4294967295L, true)]
        [InlineData(null, 4294967296L, false)]
        [InlineData(null, null, false)]
        public void BandwidthIsZeroOrAtLeast25(long? up, long? down, bool valid)
        {
            Assert.Equal(valid, new MaxBandwidthOptions { MaxUploadKBps = up, MaxDownloadKBps = down }.Validate().IsSuccess);
        }

        /// <summary>
        /// Codes match in any letter case ('DE', 'zh_hans'); null and unsupported codes fail.
        /// </summary>
        [Theory]
        [InlineData("zh_hans", true)]
        [InlineData("DE", true)]
        [InlineData("fr", false)]
        [InlineData(null, false)]
        public void LanguageIsOneOfTheSupported(string language, bool valid)
        {
            Assert.Equal(valid, new SetLanguageOptions { Language = language }.Validate().IsSuccess);
        }

        [Fact]
        public void LogAndCredsCheckTheirValue()
        {
            // Level words pass in mixed case, such as 'On'; 'debug' is refused.
            Assert.True(new LoggingOptions { Level = "On" }.Validate().IsSuccess);
            Assert.True(new LoggingOptions { Level = "debug" }.Validate().IsFailed);
            // The credentials marker may come after other text, but something must follow it.
            Assert.True(new CredsOptions { ReferenceId = "cysavik-credentials:" }.Validate().IsFailed);
            Assert.True(new CredsOptions { ReferenceId = "x cysavik-credentials:ref42" }.Validate().IsSuccess);
        }

        [Fact]
        public void SsoAuthReadsSuccessAndErrorUrls()
        {
            // The success URL's query supplies AuthCode, Username and Domain and sets Success.
            var success = new SSOAuthOptions { Response = "app://sso/success?authentication_code=abc&username=ann&domain=acme" };
            Assert.True(success.Validate().IsSuccess);
            Assert.Equal((true, "abc", "ann", "acme"), (success.Success, success.AuthCode, success.Username, success.Domain));

            // An error URL gives Success false and takes ErrorMsg from 'error', leaving AuthCode
            // null.
            var error = new SSOAuthOptions { Response = "app://sso/error?error=denied" };
            Assert.True(error.Validate().IsSuccess);
            Assert.Equal((false, "denied", null), (error.Success, error.ErrorMsg, error.AuthCode));

            // An empty authentication_code fails, as do an error URL without 'error' and a path
            // that is neither success nor error.
            Assert.True(new SSOAuthOptions { Response = "app://sso/success?authentication_code=&username=a&domain=b" }.Validate().IsFailed);
            Assert.True(new SSOAuthOptions { Response = "app://sso/error?reason=x" }.Validate().IsFailed);
            Assert.True(new SSOAuthOptions { Response = "app://sso/other" }.Validate().IsFailed);
        }

        [Fact]
        public void CollabSettingsMapPoliciesToProcesses()
        {
            // Policy words match in any letter case, with always giving policy 2 and never giving
            // 0; only the applications that were set appear, Word before PowerPoint.
            var options = new CollabSettingsOptions { Word = "Always", PowerPoint = "never" };
            Assert.True(options.Validate().IsSuccess);
            Assert.Equal("{\"settings\":[{\"processName\":\"winword.exe\",\"policyId\":2},{\"processName\":\"powerpnt.exe\",\"policyId\":0}]}",
                options.Settings.ToString(Newtonsoft.Json.Formatting.None));
            // With no application set, Validate fails; an unknown policy word also fails and
            // leaves Settings null.
            Assert.True(new CollabSettingsOptions().Validate().IsFailed);
            var bad = new CollabSettingsOptions { Excel = "sometimes" };
            Assert.True(bad.Validate().IsFailed);
            Assert.Null(bad.Settings);
        }
    }
}
