/*
 * View model for a web page shown in a cached GenericWebView. Construction gives it a fresh UUID,
 * then on the UI thread calls CefLazyInitializer.EnsureInitialized and stores a new view under
 * that UUID in WebViewCache. The URL is either fixed or comes from an async provider that
 * ResolveUrlAsync awaits and keeps. Web messages and refresh requests from the view are re-raised
 * as this object's events. Dispose or the finalizer removes the cached view once.
 */
using CefSharp;
using WelraVik.application.WebView.Services;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using NLog;
using System;
using System.Threading.Tasks;
using System.Windows;
using WelraVik.View.WebView;

namespace WelraVik.application.WebView.ViewModels
{
	public class GenericWebViewViewModel : IWebViewViewModel, IDisposable, ICacheIdentifiable
	{
		/// <summary>
		/// The fixed URL is wrapped in a provider so both constructors share setup. The chained
		/// constructor runs first, then Url is set at once so it can be read without resolving; a
		/// null url becomes empty.
		/// </summary>
		public GenericWebViewViewModel(string url, IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery, string localHtmlContent = null) : this(() => Task.FromResult(url), getCauAvailabilityWELNOVELQuery)
		{
			_mResolvedUrl = url ?? string.Empty;
			LocalHtmlContent = localHtmlContent;
		}

		private string _mResolvedUrl = string.Empty;

		public GenericWebViewViewModel(Func<Task<string>> urlProvider, IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery, bool isEmbeddedPage = false)
		{
			_mUrlProvider = urlProvider ?? throw new ArgumentNullException(nameof(urlProvider));
			IsEmbeddedPage = isEmbeddedPage;
			_mGetCauAvailabilityWELNOVELQuery = getCauAvailabilityWELNOVELQuery ?? throw new ArgumentNullException(nameof(getCauAvailabilityWELNOVELQuery));

			UUID = Guid.NewGuid().ToString();

			// Invoke blocks until the UI thread has created and stored the view, so GetView can
			// find it as soon as the constructor returns.
			Application.Current.Dispatcher.Invoke(() =>
			{
				CefLazyInitializer.EnsureInitialized();
				WebViewCache.Instance.StoreView(this, new GenericWebView());
			});
		}

		/// <summary>
		/// The finalizer calls the same Dispose, whose flag turns a second call into a no-op.
		/// </summary>
		~GenericWebViewViewModel() { Dispose(); }

		public string Url
		{
			get => _mResolvedUrl;
		}

		public string LocalHtmlContent { get; }

		public bool IsEmbeddedPage { get; }

		/// <summary>
		/// Resolves and caches the target URL.
		/// </summary>
		public async Task<string> ResolveUrlAsync()
		{
			var resolvedUrl = await _mUrlProvider();
			// A null result from the provider is stored as empty. With the provider constructor,
			// Url stays empty until this method has run.
			_mResolvedUrl = resolvedUrl ?? string.Empty;
			return _mResolvedUrl;
		}

		public string UUID { get; }

		public void Dispose()
		{
			if (_mDisposed) { return; }

			WebViewCache.Instance.ClearFromCache(this);

			_mDisposed = true;
		}

		public void OnWebMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
		{
			WebMessageReceived?.Invoke(this, e);
		}

		public void OnRefreshNeeded(object sender)
		{
			RefreshRequested?.Invoke(this, EventArgs.Empty);
		}

		public EventHandler<JavascriptMessageReceivedEventArgs> WebMessageReceived;

		public EventHandler RefreshRequested;

		private bool _mDisposed = false;

		private readonly Func<Task<string>> _mUrlProvider;
		private readonly IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityWELNOVELQuery;

		public string ResolveBrowserUrlHostname(string targetUrl)
		{
			if (!Uri.TryCreate(targetUrl, UriKind.Absolute, out var url))
			{
				return targetUrl;
			}

			var resolvedHost = _mGetCauAvailabilityWELNOVELQuery.Resolve(url.Host);
			if (string.Equals(resolvedHost, url.Host, StringComparison.OrdinalIgnoreCase))
			{
				return targetUrl;
			}

			return new UriBuilder(url) { Host = resolvedHost }.Uri.ToString();
		}
	}
}
