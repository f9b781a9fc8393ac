using System;
using System.Collections.Generic;

namespace WelraVik.application.PreviewLevelUi
{
	/// <summary>
	/// Follows the scroll bars of each Explorer window's file view. A changed state is applied only
	/// once it has stayed the same for ScrollbarSettleTime, sampled every ScrollbarCheckInterval,
	/// so the panel does not jump while a folder is still filling; a new folder or tab starts over
	/// and applies its first sample at once.
	/// </summary>
	internal class ScrollbarDetector
	{
		private readonly Dictionary<IntPtr, Entry> _mEntries = new Dictionary<IntPtr, Entry>();

		private class Entry
		{
			public string Path;
			public IntPtr TabHwnd;
			public ScrollbarState Applied;
			public ScrollbarState Pending;
			public DateTime PendingSinceUtc;
			public DateTime LastCheckUtc;
		}

		public void Refresh(IntPtr hwnd, string path, IntPtr tabHwnd, PreviewLevelUiWin32.RECT dockRegion)
		{
			var now = DateTime.UtcNow;
			if (!_mEntries.TryGetValue(hwnd, out var entry) || entry.Path != path || entry.TabHwnd != tabHwnd)
			{
				var first = PreviewLevelUiWin32.GetScrollbars(tabHwnd != IntPtr.Zero ? tabHwnd : hwnd, dockRegion);
				_mEntries[hwnd] = new Entry { Path = path, TabHwnd = tabHwnd, Applied = first, Pending = first, PendingSinceUtc = now, LastCheckUtc = now };
				return;
			}

			if (now - entry.LastCheckUtc < PreviewLevelUiConfig.ScrollbarCheckInterval)
			{
				return;
			}

			entry.LastCheckUtc = now;
			var sample = PreviewLevelUiWin32.GetScrollbars(tabHwnd != IntPtr.Zero ? tabHwnd : hwnd, dockRegion);
			if (!sample.Equals(entry.Pending))
			{
				entry.Pending = sample;
				entry.PendingSinceUtc = now;
			}
			else if (now - entry.PendingSinceUtc >= PreviewLevelUiConfig.ScrollbarSettleTime)
			{
				entry.Applied = entry.Pending;
			}
		}

		/// <summary>
		/// The applied state of a window; none shown for a window not refreshed yet.
		/// </summary>
		public ScrollbarState Get(IntPtr hwnd) => _mEntries.TryGetValue(hwnd, out var entry) ? entry.Applied : new ScrollbarState();

		public void Forget(IntPtr hwnd) => _mEntries.Remove(hwnd);
	}
}
