using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using WelraVik.application.WebView.Services;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.WebView.Controls
{
	/// <summary>
	/// Content host that swaps a cacheable view model for its cached view, so each view model
	/// reuses one view.
	/// </summary>
	public class CachingContentControl : ContentControl
	{
		private Logger _mLogger = LogHelper.GetLogger(nameof(CachingContentControl));

		protected override void OnContentChanged(object oldContent, object newContent)
		{
			base.OnContentChanged(oldContent, newContent);
			// This runs after the base class, so the ContentProperty change re-enters here with a
			// FrameworkElement that the type check ignores.
			UpdateContent(newContent);
		}

		private void UpdateContent(object newContent)
		{
			if (!(newContent is ICacheIdentifiable viewModel))
				return;

			var cachedView = WebViewCache.Instance.GetView(viewModel);

			// Without a cached view, the view model stays as the raw content.
			if (cachedView == null)
			{
				_mLogger.Warn($"{viewModel} was not found in cache");
				return;
			}
			
			cachedView.DataContext = newContent;

			// Here we are actually changing the content, just "redacting" it retroactively meaning improving it to reflect the actual type we need.
			// We do not change the logical tree as the content is already placed into its place while XAML is being loaded and we just "fill up" the content
			// maintaining the overall element layout.
			SetCurrentValue(ContentProperty, cachedView);
		}
	}
}
