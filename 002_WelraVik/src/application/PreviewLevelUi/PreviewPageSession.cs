using WelraVik.application.WebView.Services;
using WelraVik.application.WebView.ViewModels;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using Common;
using System;
using System.Threading.Tasks;

namespace WelraVik.application.PreviewLevelUi
{
    /// <summary>
    /// One off-screen page of the Preview Level UI: the web view, the channel to it and its state.
    /// </summary>
    internal sealed class PreviewPageSession : IDisposable
    {
        private readonly Action _mRelease;

        public PreviewPageSession(ICacheIdentifiable view, IPreviewPageChannel channel, string driveId, Action release)
        {
            View = view;
            Channel = channel;
            DriveId = driveId;
            _mRelease = release;
        }

        /// Forwards everything the page posted. The bool tells if the message came from the page's origin.
        public event Action<object, bool> MessageReceived;

        public event Action RefreshRequested;

        public ICacheIdentifiable View { get; }

        public IPreviewPageChannel Channel { get; }

        public string DriveId { get; }

        /// Time of the last failed URL resolve; drives the retry backoff
        public DateTime? FailedUtc { get; set; }

        public bool IsDisposed { get; private set; }

        internal void OnMessageReceived(object message, bool fromTrustedOrigin)
        {
            MessageReceived?.Invoke(message, fromTrustedOrigin);
        }

        internal void OnRefreshRequested()
        {
            RefreshRequested?.Invoke();
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            // Handlers are cleared before release so a message raised during teardown reaches
            // nobody.
            MessageReceived = null;
            RefreshRequested = null;
            _mRelease?.Invoke();
        }

        /// <summary>
        /// Creates the session's web view and the channel to it.
        /// </summary>
        public static PreviewPageSession Create(IPreviewPageProtocol protocol, Func<Task<string>> urlProvider, string driveId, IGetCauAvailabilityWELNOVELQuery getCauAvailabilityQuery)
        {
            var viewModel = new WelraVik.application.WebView.ViewModels.GenericWebViewViewModel(urlProvider, getCauAvailabilityQuery, isEmbeddedPage: true);

            // The view comes from a shared cache keyed by the view model, so the same host is
            // returned for the same page.
            var host = (IWebPageHost)WebViewCache.Instance.GetView(viewModel);

            var channel = new PreviewPageChannel(host, protocol, new DispatcherWrapper(), new Delay());

            // Declared before the handlers so they can refer to the session assigned a few lines
            // later.
            PreviewPageSession session = null;
            // Origin is judged per message against the main frame URL at that moment, so a page
            // that navigated away is not treated as trusted.
            Action<object> onMessage = message => session.OnMessageReceived(message, WebView.Services.WebPageOrigin.IsSameOrigin(host.MainFrameUrl, viewModel.Url));
            EventHandler onRefresh = (sender, e) => session.OnRefreshRequested();
            host.PageMessageReceived += onMessage;
            viewModel.RefreshRequested += onRefresh;

            session = new PreviewPageSession(viewModel, channel, driveId, () =>
            {
                host.PageMessageReceived -= onMessage;
                viewModel.RefreshRequested -= onRefresh;
                channel.Dispose();
                viewModel.Dispose();
            });
            return session;
        }
    }
}
