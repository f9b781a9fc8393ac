/*
 * Calls GlobalOptions.ParseArguments directly, with no pipe or Core server, through a helper that
 * passes the same four verb types every time. The tests check which options type comes back, how
 * option values are converted, which inputs give null, and when the help flag is set.
 */
using System;
using evvelor.Models;
using Xunit;

namespace Tests.Cli
{
    /// <summary>GlobalOptions.ParseArguments: the verb, repeated options, flags, help and unknown options.</summary>
    [Collection("Cli")]
    public class ArgumentParsingTests
    {
        /// <summary>
        /// Only these verb types are known to the parser here, so any other verb word, such as
        /// 'nosuch', counts as unknown.
        /// </summary>
        private static readonly Type[] Verbs =
        {
            typeof(AddDriveOptions), typeof(ConnectDriveOptions), typeof(MaxBandwidthOptions), typeof(SyncOptions)
        };

        private static GlobalOptions Parse(out bool help, params string[] args) => GlobalOptions.ParseArguments(args, Verbs, out help);

        [Fact]
        public void VerbSelectsItsOptionsAndFillsThem()
        {
            // The verb can be named through '-command', and an option may have two dashes: '--l
            // Work' fills Label and '--timeout 3' becomes the integer 3.
            var options = Assert.IsType<ConnectDriveOptions>(Parse(out bool help, "-command", "connect", "--l", "Work", "--timeout", "3"));
            Assert.False(help);
            Assert.Equal("Work", options.Label);
            Assert.Equal(3, options.TimeoutSeconds);
            var bandwidth = Assert.IsType<MaxBandwidthOptions>(Parse(out _, "max_bandwidth", "-max_upload_KBps", "25"));
            Assert.Equal(25L, bandwidth.MaxUploadKBps);
            // An option that is left out stays null rather than becoming zero.
            Assert.Null(bandwidth.MaxDownloadKBps);
        }

        [Theory]
        [InlineData("connect", "-l", "a", "-l", "b")]          // repeated option
        [InlineData("connect", "-l", "a", "-zz", "1")]         // unknown option
        [InlineData("connect")]                                // required option missing
        [InlineData("connect", "-l")]                          // option without its value
        [InlineData("connect", "-l", "a", "extra")]            // second bare word
        [InlineData("connect", "-l", "a", "--timeout", "abc")] // value of the wrong type
        [InlineData("nosuch", "-l", "a")]                      // unknown verb
        public void InvalidArgumentsGiveNoOptions(params string[] args)
        {
            // Every one of these failures gives null with help false, which tells bad input apart
            // from a help request.
            Assert.Null(Parse(out bool help, args));
            Assert.False(help);
        }

        [Fact]
        public void BoolFlagsStandAloneBeforeTheVerbAndTakeAValueAfterIt()
        {
            var before = Parse(out _, "-verbose", "-json", "connect", "-l", "a");
            Assert.True(before.Verbose);
            Assert.True(before.JsonOutput);

            // After the verb a flag swallows the next bare word, which is then not a second verb.
            var after = Assert.IsType<SyncOptions>(Parse(out _, "sync", "-l", "a", "-json", "ignored", "-c"));
            // Parsing goes on past the swallowed word, so '-c' still sets ClearAll.
            Assert.True(after.JsonOutput);
            Assert.True(after.ClearAll);
        }

        [Fact]
        public void HelpIsHandledForKnownVerbsOnly()
        {
            // '-help' before or after a known verb gives null with help set.
            Assert.Null(Parse(out bool help, "-help", "add"));
            Assert.True(help);
            Assert.Null(Parse(out help, "connect", "-help"));
            Assert.True(help);
            // With an unknown verb, help is not set and the result is null, as for any other
            // error.
            Assert.Null(Parse(out help, "-help", "nosuch"));
            Assert.False(help);
            Assert.Null(Parse(out help));
            Assert.False(help);
        }
    }
}
