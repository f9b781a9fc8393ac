/*
 * HomePageViewModel is a web page whose URL template gets its folders placeholder filled from the
 * selected profile's drives on each read. It answers an open-copilot web message by showing the
 * application-level UI and opening the given relative URL there. AgenticCliPageViewModel hosts
 * HTML embedded in the assembly, read once per process and shared by all instances. Its web view
 * model is created by EnsureWebView and disposed by ReleaseWebView or Dispose, so it can be built
 * again on a later show.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using Common;
using WelraVik.application.ApplicationLevelUI;
using WelraVik.application.ApplicationLevelUI.Model;
using WelraVik.application.ApplicationLevelUI.Helpers;
using WelraVik.application.ApplicationLevelUI.Services;
using WelraVik.application.ApplicationLevelUI.ViewModels;
using WelraVik.application.ApplicationLevelUI.ViewModels.Pages;
using WelraVik.application.WebView.ViewModels;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Queries;
using WelraVik.Properties;
using WelraVik.Utils;
using NeoSmart.AsyncLock;
using System.IO;
namespace WelraVik.application.ApplicationLevelUI.ViewModels.Pages
{
    public class HomePageViewModel : WebPageViewModelBase
    {
        /// <summary>
        /// Only {folders} is replaced in this class; the other placeholders pass through unchanged
        /// here.
        /// </summary>
        private static string HomePageRelativeUrl => "/app/index.do?embeddedHomePageForDesktopApp=true{capabilities}{lang}{folders}#storage/dashboard/";

        public HomePageViewModel(IGetNavigateServicesUrlWELNOVELQuery getNavigateServicesUrlCommand, WebPageStateManager stateManager,
            IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery)
            : base(getNavigateServicesUrlCommand, stateManager, HomePageRelativeUrl, getCauAvailabilityWELNOVELQuery)
        {
        }

        public override string ReferenceID => "HomePage";

        public override string IconKey => "HomeDrawingImage";

        public override string SelectedIconKey => "HomeSelectedDrawingImage";

        public override string ToolTipText => "Home";

        protected override string PageUrl
        {
            get
            {
                // Built on every read, so a change of profile or drives shows up the next time the
                // URL is read.
                var url = _pageUrl.Replace("{folders}", BuildFoldersQueryParam());
                return url;
            }
        }

        private string BuildFoldersQueryParam()
        {
            var profile = SelectedProfile;
            // With no profile or no drives, the placeholder becomes an empty string, so no folders
            // parameter is sent.
            if (profile?.Drives == null)
                return string.Empty;

            var drivePaths = profile.Drives.Select(d => d.MountPoint);
            // Only the mount points are passed, together with the profile's username and admin
            // flag.
            return HomePageFoldersHelper.BuildFoldersQueryParam(drivePaths, profile.Username, profile.IsAdmin);
        }

        protected override async Task HandleCustomWebMessage(ALUIHomeWebMessage message)
        {
            // Any other custom message type is ignored.
            if(message is ALUIHomeOpenCopilotMessage openCopilot)
            {
                // Runs on the UI thread. It shows the application-level UI before reading its view
                // model, and then opens the relative URL in the copilot view.
                await System.Windows.Application.Current.Dispatcher.InvokeAsync(async () =>
                {
                    var app = App.TheApp?.ApplicationLevelUIFacade;
                    await app.ShowApplicationLevelUI();

                    var view = app.ApplicationLevelUIViewModel;
                    var url = openCopilot?.Params?.Url;
                    await view.OpenRelativeUrlInCopilotView(url);
                });
            }
        }
    }

    public class AgenticCliPageViewModel : ObservableObject, IApplicationLevelUIPageViewModel, IDisposable
    {
        private const string PageResourceName = "WelraVik.AgenticCli.agentic-cli.html";
        private const string PageUrl = "https://agentic-cli.cysavik-drive.local/agentic-cli.html";

        /// <summary>
        /// Lazy with a factory uses thread-safe single execution, so the resource is read at most
        /// once. An empty result is cached too and is not read again.
        /// </summary>
        private static readonly Lazy<string> _mPageHtml = new Lazy<string>(LoadPageHtml);

        private readonly IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityWELNOVELQuery;
        private bool _mIsVisible;
        private GenericWebViewViewModel _mWebViewViewModel;

        public AgenticCliPageViewModel(IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery)
        {
            _mGetCauAvailabilityWELNOVELQuery = getCauAvailabilityWELNOVELQuery;
        }

        public string ReferenceID => "AgenticCliPage";

        public string IconKey => "AgenticCliDrawingImage";

        public string SelectedIconKey => "AgenticCliSelectedDrawingImage";

        public string ToolTipText => Resources.ALUIAgenticCliPage_TooltipText;

        public bool ShowSyncProgress => false;

        public string BadgeInformation => null;

        public bool IsVisible
        {
            get => _mIsVisible;
            // Skips the change notification when the value is unchanged.
            set
            {
                if (_mIsVisible == value)
                {
                    return;
                }
                _mIsVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public GenericWebViewViewModel WebViewViewModel
        {
            get => _mWebViewViewModel;
            private set
            {
                _mWebViewViewModel = value;
                OnPropertyChanged(nameof(WebViewViewModel));
            }
        }

        /// <summary>
        /// Idempotent: while a web view model exists, another call keeps it instead of building a
        /// second one.
        /// </summary>
        public void EnsureWebView()
        {
            if (WebViewViewModel != null)
            {
                return;
            }

            var html = _mPageHtml.Value;
            WebViewViewModel = new GenericWebViewViewModel(PageUrl, _mGetCauAvailabilityWELNOVELQuery, html);
        }

        /// <summary>
        /// Disposes first, then raises a change to null so the view lets go of it; a later
        /// EnsureWebView builds a new one.
        /// </summary>
        public void ReleaseWebView()
        {
            WebViewViewModel?.Dispose();
            WebViewViewModel = null;
        }

        public void Dispose()
        {
            ReleaseWebView();
        }

        private static string LoadPageHtml()
        {
            var assembly = Assembly.GetExecutingAssembly();
            using (Stream s = assembly.GetManifestResourceStream(PageResourceName))
            {
                // A missing resource is logged and yields an empty page instead of throwing.
                if (s == null)
                {
                    LogHelper.GetLogger(nameof(AgenticCliPageViewModel)).Error(
                        $"Embedded resource '{PageResourceName}' not found");
                    return string.Empty;
                }
                using (var sr = new StreamReader(s))
                {
                    return sr.ReadToEnd();
                }
            }
        }
    }
}
