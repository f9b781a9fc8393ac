using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Cli
{
    /// <summary>Each verb through Program.Main against the Core stand-in: exit code, output and the stand-in's state.</summary>
    [Collection("Cli")]
    public sealed class VerbTests : IDisposable
    {
        private readonly CliHarness _cli = new CliHarness();

        public void Dispose() => _cli.Dispose();

        /// <summary>Runs a command line typed as one string; {D} is the test's folder.</summary>
        private (int Code, string Out, string Error) Run(string line) =>
            _cli.Run(line.Replace("{D}", _cli.Folder).Split(' '));

        private const string Work = "$.drives[?(@.label=='Work')]";

        [Theory]
        [InlineData("", "add -d acme -l Work -u ann -p secret -m /Shared -use_sc -abc_cache_size 2048 -c", "[Progress 100%] Connecting drive 'Work'", Work + "['type','user','cloud_root','abc_cache_size','connected']", "abc,ann,/Shared,2048,True")]
        [InlineData("add -d acme -l Work", "update -l Work -t q -m /Team -o Home", "SUCCESS: Drive 'Work' updated.", "$.drives[?(@.label=='Home')]['letter','cloud_root']", "Q,/Team")]
        [InlineData("add -d acme -l Work", "connect -l Work", "SUCCESS: Drive 'Work' connected as Z:.", Work + ".connected", "True")]
        [InlineData("add -d acme -l Work -c", "disconnect -l Work", "SUCCESS: Drive 'Work' disconnected.", Work + ".connected", "False")]
        [InlineData("add -d acme -l Work;add -d acme -l Home", "remove -l Work", "SUCCESS: Drive 'Work' removed.", "$.drives[*].label", "Home")]
        [InlineData("add -d acme -l Work;add -d beta -l Home", "remove_all", "SUCCESS: Removed 2 drive(s).", "$.drives[*]", "")]
        [InlineData("add -d acme -l Work", "turbo -l Work -td nas.local", "uses turbo device nas.local", Work + ".turbo_device", "nas.local")]
        [InlineData("add -d acme -l Work;sync -l Work -a /Old", "sync -l Work -a /Shared/Projects -r /Old", "[Progress 100%] Syncing '/Shared/Projects'", Work + ".synced_paths[*]", "/Shared/Projects")]
        [InlineData("add -d acme -l Work", "connect_folder -l Work -a /home/ann/Docs -r /Shared/Docs -c", "SUCCESS: '/home/ann/Docs' connected", Work + ".connected_folders[*]['local_path','remote_path','as_child']", "/home/ann/Docs,/Shared/Docs,True")]
        [InlineData("", "offline", "SUCCESS: Switched to offline mode.", "$.mode", "offline")]
        [InlineData("offline", "online", "SUCCESS: Switched to online mode.", "$.mode", "online")]
        [InlineData("", "log -v on", "SUCCESS: Debug logging enabled.", "$.debug_logging", "True")]
        [InlineData("", "language -v zh_Hans", "SUCCESS: Language set to zh-Hans.", "$.language", "zh-Hans")]
        [InlineData("", "connection -v proxy -s proxy.local -x 3128 -u ann -p pw -pr", "SUCCESS: Using proxy proxy.local:3128.", "$.proxy['mode','server','port','user','authentication']", "proxy,proxy.local,3128,ann,True")]
        [InlineData("max_bandwidth -max_download_KBps 500", "max_bandwidth -max_upload_KBps 100", "upload 100 KB/s, download 500 KB/s", "$['max_upload_KBps','max_download_KBps']", "100,500")]
        [InlineData("", "set_collab_settings -w always -e never", "winword.exe=always, excel.exe=never", "$.collab_policies['winword.exe','excel.exe']", "always,never")]
        [InlineData("", "set_flag -name beta -value on", "SUCCESS: Flag 'beta' set to 'on'.", "$.flags.beta", "on")]
        [InlineData("set_flag -name beta -value on", "clear_flag -name beta", "SUCCESS: Flag 'beta' cleared.", "$.flags.*", "")]
        [InlineData("managed_configuration_generate -p {D}/mc.json;managed_configuration_update -p {D}/mc.json", "managed_configuration_clear", "SUCCESS: Managed configuration cleared.", "$.managed_configuration", "")]
        [InlineData("add -d acme -l Work -c", "logout", "SUCCESS: Signed out of 1 drive(s).", Work + "['connected','sign_in']", "False,signed_out")]
        [InlineData("add -d acme -l Work -t k -c", "gopen -p K:\\Reports\\q1.xlsx", "SUCCESS: Opened 'K:\\Reports\\q1.xlsx' in drive 'Work'.", "$.opened[*]['verb','target']", "gopen,K:\\Reports\\q1.xlsx")]
        [InlineData("add -d acme -l Work -c;connect_folder -l Work -a /home/ann/Docs -r /Shared/Docs", "shortcut -p /home/ann/Docs/plan.lnk", "in drive 'Work'", "$.opened[*]['verb','target']", "shortcut,/home/ann/Docs/plan.lnk")]
        [InlineData("add -d acme -l Work", "linkopen -v https://acme.example.com/fl/x1", "in drive 'Work'", "$.opened[*]['verb','drive']", "linkopen,Work")]
        [InlineData("add -d acme -l Work;logout", "creds -r cysavik-credentials:ref42", "1 drive(s) signed in", "$['credential_references'][*]", "ref42")]
        [InlineData("add -d acme -l Work -sso", "ssoauth -v app://sso/success?authentication_code=c0de&username=ann&domain=acme", "SUCCESS: Signed in to domain 'acme' as ann.", Work + "['sign_in','user']", "sso,ann")]
        public void VerbChangesTheStandInsState(string setup, string command, string printed, string path, string expected)
        {
            foreach (var step in setup.Split(';').Where(step => step.Length > 0))
            {
                Assert.Equal(0, Run(step).Code);
            }

            var (code, output, error) = Run(command);

            Assert.True(code == 0, output + error);
            Assert.Contains(printed, output);
            Assert.Equal(expected, _cli.Select(path));
        }

        [Fact]
        public void ExportLogsWritesAnArchive()
        {
            Assert.Equal(0, Run("log -v on").Code);
            var (code, output, _) = Run("export_logs -p {D}/logs.zip");

            Assert.Equal(0, code);
            Assert.Contains("[Progress 100%] Collecting logs", output);
            using (var archive = ZipFile.OpenRead(Path.Combine(_cli.Folder, "logs.zip")))
            using (var reader = new StreamReader(archive.GetEntry("core-standin.log").Open()))
            {
                Assert.Contains("log: success", reader.ReadToEnd());
            }
        }

        [Fact]
        public void ManagedConfigurationGenerateWritesTheState()
        {
            Assert.Equal(0, Run("add -d acme -l Work -t w").Code);
            Assert.Equal(0, Run("language -v de").Code);

            Assert.Equal(0, Run("managed_configuration_generate -p {D}/mc.json").Code);

            var configuration = JObject.Parse(File.ReadAllText(Path.Combine(_cli.Folder, "mc.json")));
            Assert.Equal("de", (string)configuration["language"]);
            Assert.Equal("W", (string)configuration["drives"][0]["letter"]);
        }

        [Fact]
        public void ManagedConfigurationUpdateAppliesAFile()
        {
            File.WriteAllText(Path.Combine(_cli.Folder, "mc.json"),
                "{\"drives\":[{\"label\":\"Team\",\"domain\":\"acme\",\"letter\":\"t\"}],\"language\":\"pl\"}");

            var (code, output, _) = Run("managed_configuration_update -p {D}/mc.json");

            Assert.Equal(0, code);
            Assert.Contains("(1 drive(s))", output);
            Assert.Equal("T,signed_out,pl", _cli.Select("$.drives[0]['letter','sign_in']") + "," + _cli.Select("$.language"));
            Assert.Equal("Team", _cli.Select("$.managed_configuration.drives[*]"));
        }

        [Fact]
        public void DefaultPipeNameReachesTheStandIn()
        {
            using (var standIn = new CliHarness(pipeName: null))
            {
                var (code, output, _) = standIn.Run("language", "-v", "tr");

                Assert.Equal(0, code);
                Assert.Contains("SUCCESS: Language set to tr.", output);
                Assert.Equal("tr", standIn.Select("$.language"));
            }
        }
    }
}
