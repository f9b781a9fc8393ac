/*
 * Checks two pieces of the web page plumbing with table-driven cases. WebPageOrigin.IsSameOrigin
 * decides whether a page address matches the trusted one. ALUIHomeWebMessageConverter turns a home
 * page's JSON request into the message type its method names, or throws JsonReaderException when
 * the request is incomplete.
 */
using System;
using Newtonsoft.Json;
using WelraVik.application.ApplicationLevelUI.Model;
using WelraVik.application.WebView.Services;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>The main window's and the panel's web pages: whom the app trusts and what a page may ask of it.</summary>
    public class WebPageTests
    {
        /// <summary>
        /// The first row shows that path, fragment and host letter case do not matter; a file URL
        /// is refused even when identical to the trusted one, and a null URL is refused rather than
        /// throwing.
        /// </summary>
        [Theory]
        [InlineData("https://acme.example/app/index.do#embed/preview", "https://ACME.example/app/index.do", true)]
        [InlineData("https://evil.example/app", "https://acme.example/app", false)]
        [InlineData("file:///tmp/quick-view-not-synced.html", "file:///tmp/quick-view-not-synced.html", false)]
        [InlineData(null, "https://acme.example/app", false)]
        public void OnlyAPageOnTheTrustedSchemeHostAndPortIsTrusted(string url, string trustedUrl, bool trusted)
        {
            Assert.Equal(trusted, WebPageOrigin.IsSameOrigin(url, trustedUrl));
        }

        /// <summary>
        /// The method value alone picks the type; the params shape differs from one method to
        /// another.
        /// </summary>
        [Theory]
        [InlineData("{\"method\":\"openItem\",\"params\":{\"item\":{\"type\":\"file\",\"path\":\"/Shared/a.txt\"}}}", typeof(ALUIHomeOpenItemWebMessage))]
        [InlineData("{\"method\":\"selectItem\",\"params\":{\"item\":{\"type\":\"folder\",\"path\":\"/Shared\"}}}", typeof(ALUIHomeSelectItemMessage))]
        [InlineData("{\"method\":\"openShare\",\"params\":{\"item\":{\"type\":\"file\",\"path\":\"/Shared/a.txt\"}}}", typeof(ALUIHomeOpenShareMessage))]
        [InlineData("{\"method\":\"openCopilot\",\"params\":{\"url\":\"/copilot/x\"}}", typeof(ALUIHomeOpenCopilotMessage))]
        public void AHomePageRequestIsReadAsTheMessageItsMethodNames(string json, Type expected)
        {
            Assert.IsType(expected, JsonConvert.DeserializeObject<ALUIHomeWebMessage>(json, new ALUIHomeWebMessageConverter()));
        }

        /// <summary>
        /// A missing params and a missing method must both throw rather than yield a null or
        /// partial message.
        /// </summary>
        [Theory]
        [InlineData("{\"method\":\"openItem\"}")]
        [InlineData("{\"params\":{}}")]
        public void ARequestWithoutItsMethodOrParametersIsRefused(string json)
        {
            Assert.Throws<JsonReaderException>(() => JsonConvert.DeserializeObject<ALUIHomeWebMessage>(json, new ALUIHomeWebMessageConverter()));
        }
    }
}
