/*
 * Keeps one process-wide MemoryCache that maps a view model's UUID to the FrameworkElement built
 * for it. View models store a view when they are created, and a content control looks it up by the
 * same UUID. Clearing an entry removes it and, unless the session is ending, walks the removed
 * view's logical tree on the UI dispatcher to dispose its IDisposable descendants.
 */
using WelraVik.Utils;
using System;
using System.Collections.Concurrent;
using System.Windows;
using NLog;
using System.Runtime.Caching;

namespace WelraVik.application.WebView.Services
{
	public class WebViewCache
	{
		private readonly MemoryCache _mCache;
		private static volatile WebViewCache _mInstance;
		private object _mCacheLock = new object();
		private static object _mSyncRoot = new object();
		public static WebViewCache Instance
		{
			get
			{
				// Double-checked locking: the volatile field lets callers skip the lock once the
				// instance exists, and the second check under the lock stops two threads from each
				// creating one.
				if ( _mInstance == null)
				{
					lock (_mSyncRoot)
					{
						if (_mInstance == null)
					_mInstance = new WebViewCache();
					}
				}

				return _mInstance;
			}
		}

		private WebViewCache()
		{
			_mCache = new MemoryCache("WebViewCache");
		}

		public FrameworkElement GetView(ICacheIdentifiable viewModelInstance)
		{
			lock (_mCacheLock)
			{
				// An unknown UUID yields null from the indexer, so the method returns null rather
				// than throwing.
				if (_mCache[viewModelInstance.UUID] is FrameworkElement view)
					return view;
				return null;
			}
		}

		public void StoreView(ICacheIdentifiable viewModelInstance, FrameworkElement viewInstance)
		{
			lock (_mCacheLock)
			{
				// Storing under an existing UUID replaces the earlier view.
				_mCache[viewModelInstance.UUID] = viewInstance;
			}
		}

		public void ClearFromCache(ICacheIdentifiable viewModelInstance)
		{
			object cachedFrameworkElement;
			lock (_mCacheLock)
			{
				// Remove returns null for a key that is absent, so a second clear for the same
				// view model disposes nothing.
				cachedFrameworkElement = _mCache.Remove(viewModelInstance.UUID);
				
			}

			if (!App.SessionEnds)
			{
				if (cachedFrameworkElement is FrameworkElement view)
				{
					// Disposal is queued on the UI thread, which owns the logical tree. Without a
					// current application or dispatcher, the view is dropped without being
					// disposed.
					System.Windows.Application.Current?.Dispatcher?.InvokeAsync(() => DisposeChildren(view));
				}
			}
		}

		private void DisposeChildren(FrameworkElement parent)
		{
			if (App.SessionEnds)
				return;

			foreach (var rawChild in LogicalTreeHelper.GetChildren(parent))
			{
				if (rawChild is FrameworkElement child)
				{
					// Each child's descendants are disposed before the child itself, so the
					// deepest elements go first. SessionEnds is checked again at every level.
					DisposeChildren(child);
				}

				if (rawChild is IDisposable disposeChild)
				{
					disposeChild.Dispose();
				}
			}
		}
	}
}
