/*
 * Runs each verb end to end through Program.Main against the Core server of a CliHarness. For a
 * case, the test runs its setup command lines first, then the command under test. It then compares
 * the last request the server received, with the envelope fields stripped, against the expected
 * JSON and looks for the expected line on standard output. The server keeps state in the harness's
 * state file, so setup steps such as add, connect or offline shape the answers of the later
 * command. The class is in the 'Cli' collection, so no other test swaps the console at the same
 * time.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Cli
{
    /// <summary>Each verb through Program.Main against the Core stand-in: the request Core receives, what the CLI prints of the answer, the exit code.</summary>
    [Collection("Cli")]
    public sealed class VerbTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test case, so each case gets its own harness,
        /// and Dispose stops that server and deletes its folder.
        /// </summary>
        private readonly CliHarness _cli = new CliHarness();

        public void Dispose() => _cli.Dispose();

        /// <summary>{D} is the test's folder.</summary>
        private string InFolder(string text) => text.Replace("{D}", _cli.Folder);

        /// <summary>Runs a command line typed as one string.</summary>
        private (int Code, string Out, string Error) Run(string line) => _cli.Run(InFolder(line).Split(' '));

        /// <summary>The request is JSON with single quotes: the command and the parameters Core receives.</summary>
        [Theory]
        [InlineData("", "add -d acme -l Work -u ann -p secret -m /Shared -use_sc -abc_cache_size 2048 -c", "{'command':'add','d':'acme','l':'Work','n':true,'u':'ann','p':'secret','m':'/Shared','type':'abc','abc_cache_size':'2048','c':true}", "  -> [Progress 100%] Connecting drive 'Work'")]
        [InlineData("add -d acme -l Work", "update -l Work -t q -m /Team -o Home", "{'command':'update','l':'Work','m':'/Team','t':'q','o':'Home'}", "SUCCESS: Drive 'Work' updated.")]
        [InlineData("add -d acme -l Work", "connect -l Work", "{'command':'connect','l':'Work'}", "SUCCESS: Drive 'Work' connected as Z:.")]
        [InlineData("add -d acme -l Work -c", "disconnect -l Work", "{'command':'disconnect','l':'Work'}", "SUCCESS: Drive 'Work' disconnected.")]
        [InlineData("add -d acme -l Work", "remove -l Work", "{'command':'remove','l':'Work'}", "SUCCESS: Drive 'Work' removed.")]
        [InlineData("", "remove_all", "{'command':'remove_all'}", "SUCCESS: Removed 0 drive(s).")]
        [InlineData("add -d acme -l Work", "turbo -l Work -td nas.local", "{'command':'turbo','l':'Work','td':'nas.local'}", "SUCCESS: Drive 'Work' uses turbo device nas.local.")]
        [InlineData("add -d acme -l Work;sync -l Work -a /Old", "sync -l Work -a /Shared/Projects -r /Old", "{'command':'sync','label':'Work','clearAll':false,'add':'/Shared/Projects','remove':'/Old'}", "  -> [Progress 100%] Syncing '/Shared/Projects'")]
        [InlineData("add -d acme -l Work", "connect_folder -l Work -a /home/ann/Docs -r /Shared/Docs -c", "{'command':'connect_folder','label':'Work','localPath':'/home/ann/Docs','type':'add','asChild':true,'removeCloudData':false,'remotePath':'/Shared/Docs'}", "SUCCESS: '/home/ann/Docs' connected to '/Shared/Docs' in drive 'Work'.")]
        [InlineData("", "offline", "{'command':'offline'}", "SUCCESS: Switched to offline mode.")]
        [InlineData("offline", "online", "{'command':'online'}", "SUCCESS: Switched to online mode.")]
        [InlineData("", "log -v on", "{'command':'log','v':'on'}", "SUCCESS: Debug logging enabled.")]
        [InlineData("", "export_logs -p {D}/logs.zip", "{'command':'export_logs','p':'{D}/logs.zip'}", "  -> [Progress 100%] Collecting logs")]
        [InlineData("", "language -v zh_Hans", "{'command':'language','v':'zh_Hans'}", "SUCCESS: Language set to zh-Hans.")]
        [InlineData("", "connection -v proxy -s proxy.local -x 3128 -u ann -p pw -pr", "{'command':'connection','u':'ann','p':'pw','v':'proxy','s':'proxy.local','x':'3128','pr':true}", "SUCCESS: Using proxy proxy.local:3128.")]
        [InlineData("", "max_bandwidth -max_upload_KBps 100", "{'command':'max_bandwidth','max_upload_KBps':100,'max_download_KBps':null}", "SUCCESS: Bandwidth limits: upload 100 KB/s, download 0 KB/s (0 is unlimited).")]
        [InlineData("", "set_collab_settings -w always -e never", "{'command':'set_collab_settings','settings':[{'processName':'winword.exe','policyId':2},{'processName':'excel.exe','policyId':0}]}", "SUCCESS: Collaboration settings saved: winword.exe=always, excel.exe=never.")]
        [InlineData("", "set_flag -name beta -value on", "{'command':'set_flag','name':'beta','value':'on'}", "SUCCESS: Flag 'beta' set to 'on'.")]
        [InlineData("set_flag -name beta -value on", "clear_flag -name beta", "{'command':'clear_flag','name':'beta'}", "SUCCESS: Flag 'beta' cleared.")]
        [InlineData("", "managed_configuration_generate -p {D}/mc.json", "{'command':'managed_configuration_generate','p':'{D}/mc.json'}", "SUCCESS: Managed configuration with 0 drive(s) written to {D}/mc.json.")]
        [InlineData("managed_configuration_generate -p {D}/mc.json", "managed_configuration_update -p {D}/mc.json", "{'command':'managed_configuration_update','p':'{D}/mc.json'}", "SUCCESS: Managed configuration from {D}/mc.json applied (0 drive(s)).")]
        [InlineData("", "managed_configuration_clear", "{'command':'managed_configuration_clear'}", "SUCCESS: No managed configuration is set.")]
        [InlineData("", "logout", "{'command':'logout'}", "SUCCESS: Signed out of 0 drive(s).")]
        [InlineData("add -d acme -l Work -t k -c", "gopen -p K:\\Reports\\q1.xlsx", "{'command':'gopen','path':'K:\\\\Reports\\\\q1.xlsx'}", "SUCCESS: Opened 'K:\\Reports\\q1.xlsx' in drive 'Work'.")]
        [InlineData("add -d acme -l Work -c;connect_folder -l Work -a /home/ann/Docs -r /Shared/Docs", "shortcut -p /home/ann/Docs/plan.lnk", "{'command':'shortcut','path':'/home/ann/Docs/plan.lnk'}", "SUCCESS: Opened '/home/ann/Docs/plan.lnk' in drive 'Work'.")]
        [InlineData("add -d acme -l Work", "linkopen -v https://acme.example.com/fl/x1", "{'command':'linkopen','link':'https://acme.example.com/fl/x1'}", "SUCCESS: Opened the link in drive 'Work'.")]
        [InlineData("", "creds -r cysavik-credentials:ref42", "{'command':'creds','referenceID':'cysavik-credentials:ref42'}", "SUCCESS: Credentials received; 0 drive(s) signed in.")]
        [InlineData("add -d acme -l Work -sso", "ssoauth -v app://sso/success?authentication_code=c0de&username=ann&domain=acme", "{'command':'ssoauth','success':true,'authCode':'c0de','username':'ann','domain':'acme'}", "SUCCESS: Signed in to domain 'acme' as ann.")]
        public void VerbSendsItsRequestAndPrintsCoresAnswer(string setup, string command, string request, string printed)
        {
            // Setup is a list of command lines separated by ';'. An empty string splits into one
            // empty step, which the Where drops, so '' means no setup. Each step must exit 0, or
            // the case fails before the command under test runs.
            foreach (var step in setup.Split(';').Where(step => step.Length > 0))
            {
                Assert.Equal(0, Run(step).Code);
            }

            // The line is split on single spaces, so no argument in the data contains one; {D} is
            // replaced before the split.
            var (code, output, error) = Run(command);

            // The failure message shows both output streams when the exit code is not 0.
            Assert.True(code == 0, output + error);
            // DeepEquals compares the token trees, so property order does not matter, but value
            // types do: '2048' must arrive as a string, 100 as a number, and an omitted download
            // limit as an explicit null. Json.NET parses the single-quoted expected text.
            Assert.True(JToken.DeepEquals(JObject.Parse(InFolder(request)), _cli.LastRequest), _cli.LastRequest.ToString());
            // Appending NewLine requires the expected text to be followed directly by a line end,
            // so a longer line that starts the same way does not match; the indented progress
            // lines still match because text may come before it.
            Assert.Contains(InFolder(printed) + System.Environment.NewLine, output);
        }

        /// <summary>
        /// Checks that the CLI, given no '--pipe-name', reaches a server on the default command
        /// pipe.
        /// </summary>
        [Fact]
        public void DefaultPipeNameReachesTheStandIn()
        {
            // A null pipe name makes the harness serve
            // PipeSecurityUtils.GetDefaultCommandPipeName(), and Run then adds no '--pipe-name'.
            using (var standIn = new CliHarness(pipeName: null))
            {
                var (code, output, _) = standIn.Run("language", "-v", "tr");

                Assert.Equal(0, code);
                Assert.Contains("SUCCESS: Language set to tr.", output);
            }
        }
    }
}
