using System;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common;
using WelraVik.application.WebView.Services;
using WelraVik.Utils;

namespace WelraVik.application.PreviewLevelUi
{
	/// <summary>
	/// Carries the messages from the native app to the Preview Level UI web page.
	/// </summary>
	/// <remarks>
	/// A message is offered to the page once the page answers that it is ready, or, when no
	/// such answer comes, a while after the page's load ended. The last message is resent
	/// after every load of the page.
	/// </remarks>
	internal sealed class PreviewPageChannel : IPreviewPageChannel, IDisposable
	{
		/// <summary>
		/// The wait after the content's load finishes before taking it for ready when the page
		/// reported nothing.
		/// </summary>
		internal static readonly TimeSpan ReadyFallbackDelay = TimeSpan.FromSeconds(2.0);

		private readonly Logger _mLogger = LogHelper.GetLogger("PreviewPageChannel");
		private readonly IWebPageHost _mHost;
		private readonly IPreviewPageProtocol _mProtocol;
		private readonly IDispatcher _mDispatcher;
		private readonly IDelay _mDelay;

		private int _mLoadGeneration;
		private string _mLatestJson;
		private string _mLatestName;
		private bool _mLatestDelivered;
		private bool _mPageReady;
		private bool _mSending;
		private bool _mResendRequested;
		private bool _mRetryScheduled;
		private bool _mDisposed;

		public PreviewPageChannel(IWebPageHost host, IPreviewPageProtocol protocol, IDispatcher dispatcher, IDelay delay)
		{
			_mHost = host ?? throw new ArgumentNullException(nameof(host));
			_mProtocol = protocol ?? throw new ArgumentNullException(nameof(protocol));
			_mDispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
			_mDelay = delay ?? throw new ArgumentNullException(nameof(delay));

			_mHost.PageMessageReceived += OnPageMessageReceived;
			_mHost.MainFrameLoadStarted += OnMainFrameLoadStarted;
			_mHost.MainFrameLoadEnded += OnMainFrameLoadEnded;
		}

		/// <summary>
		/// Keeps only the latest message; a newer one replaces an earlier one not yet delivered.
		/// </summary>
		public void Post(object message)
		{
			if (_mDisposed)
			{
				return;
			}

			var json = JsonConvert.SerializeObject(message);
			// An offer identical to one already delivered is skipped.
			if (json == _mLatestJson && _mLatestDelivered)
			{
				return;
			}

			_mLatestJson = json;
			_mLatestName = NameOf(json);
			_mLatestDelivered = false;
			TrySend();
		}

		/// <summary>
		/// Used only for logging; the name comes from "method", else "type", and is null for
		/// non-object JSON.
		/// </summary>
		private static string NameOf(string json)
		{
			try
			{
				var message = JObject.Parse(json);
				return ((message["method"] as JValue)?.Value ?? (message["type"] as JValue)?.Value) as string;
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// Sends at most one message at a time and only after the page is ready; callers and
		/// completions all run on the dispatcher thread, so the flags need no locks.
		/// </summary>
		private async void TrySend()
		{
			if (_mDisposed || _mSending || !_mPageReady || _mLatestDelivered || _mLatestJson == null)
			{
				return;
			}

			var json = _mLatestJson;
			var generation = _mLoadGeneration;

			_mLogger.Debug("Sending message to page: " + _mLatestName + " (" + json.Length + " chars)");
			_mSending = true;
			bool delivered;
			bool resendRequested;
			try
			{
				// The flag is cleared in finally so a throwing host call does not block every
				// later send.
				delivered = await _mHost.PostMessageToPage(json);
			}
			finally
			{
				_mSending = false;
				resendRequested = _mResendRequested;
				_mResendRequested = false;
			}

			if (_mDisposed)
			{
				return;
			}

			if (!delivered)
			{
				// The host could not deliver; try again later.
				_mLogger.Debug("Message not delivered to the page: " + _mLatestName);
				RetryLater();
				return;
			}

			// A newer offer arrived, or the page reloaded, while the send was in flight: that
			// one did not go out in place of this one and still has to be sent.
			if (json == _mLatestJson && generation == _mLoadGeneration && !resendRequested)
			{
				_mLatestDelivered = true;
			}
			else
			{
				TrySend();
			}
		}

		/// <summary>
		/// A single pending retry is kept however many sends fail in the meantime.
		/// </summary>
		private async void RetryLater()
		{
			if (_mRetryScheduled)
			{
				return;
			}

			_mRetryScheduled = true;
			await _mDelay.TaskDelay(PreviewLevelUiConfig.PagePostRetryInterval);
			_mRetryScheduled = false;

			TrySend();
		}

		/// <summary>
		/// A new load makes the page unready and marks the latest message for resending to the
		/// fresh page.
		/// </summary>
		private void OnMainFrameLoadStarted(object sender, EventArgs e)
		{
			_mDispatcher.BeginInvoke(() =>
			{
				_mLoadGeneration++;
				_mPageReady = false;
				_mLatestDelivered = false;
			});
		}

		private void OnMainFrameLoadEnded(object sender, EventArgs e)
		{
			_mDispatcher.BeginInvoke(async () =>
			{
				// The generation taken before the delay lets a reload during the wait cancel this
				// fallback.
				var generation = _mLoadGeneration;
				await _mDelay.TaskDelay(ReadyFallbackDelay);
				if (_mDisposed || generation != _mLoadGeneration || _mPageReady)
				{
					return;
				}

				_mLogger.Debug("No ready signal from the page; sending the message after the load finished");
				OnPageReady();
			});
		}

		private void OnPageMessageReceived(object payload)
		{
			JObject message;
			try
			{
				message = (payload is string json ? JToken.Parse(json) : JToken.FromObject(payload)) as JObject;
			}
			catch (Exception ex)
			{
				_mLogger.Warn("Ignoring malformed page message: " + ex.Message);
				return;
			}

			if (message == null)
			{
				return;
			}

			_mLogger.Debug("Page message: method=" + ((message["method"] as JValue)?.Value) + " source=" + ((message["source"] as JValue)?.Value) + " type=" + ((message["type"] as JValue)?.Value));
			if (!_mProtocol.IsReadySignal(message))
			{
				return;
			}

			_mLogger.Debug("Page signalled ready");
			// Ready handling is moved to the dispatcher, since the host may raise this event on
			// another thread.
			_mDispatcher.BeginInvoke(OnPageReady);
		}

		private void OnPageReady()
		{
			if (_mDisposed)
			{
				return;
			}

			_mPageReady = true;
			// A ready signal during a send means the page may have reset, so that send must be
			// repeated once it completes.
			if (_mSending)
			{
				_mResendRequested = true;
			}

			_mLatestDelivered = false;
			TrySend();
		}

		public void Dispose()
		{
			// Set before unsubscribing, so sends and delays still in progress stop when they
			// resume.
			_mDisposed = true;
			_mHost.PageMessageReceived -= OnPageMessageReceived;
			_mHost.MainFrameLoadStarted -= OnMainFrameLoadStarted;
			_mHost.MainFrameLoadEnded -= OnMainFrameLoadEnded;
		}
	}
}
