/*
 * Converts a Uri into a frozen BitmapImage for WPF bindings. Existing local files are read through
 * a stream that is closed before returning, so no handle stays open. Pack or relative URIs are
 * loaded by UriSource, and anything else yields null.
 */
using WelraVik.Utils;
using NLog;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace WelraVik
{
	[ValueConversion(typeof(Uri), typeof(BitmapImage))]
	public class LoadImageWithoutLockingConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is Uri uri)
			{
				if (uri.IsAbsoluteUri && uri.IsFile && File.Exists(uri.LocalPath))
				{
					try
					{
						using (var fileStream = new FileStream(uri.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read))
						{
							var result = new BitmapImage();
							result.BeginInit();
							// OnLoad makes EndInit decode the whole stream now; without it the
							// bitmap would read after the using block disposes the stream.
							result.CacheOption = BitmapCacheOption.OnLoad;
							result.StreamSource = fileStream;
							result.EndInit();
							result.Freeze();

							return result;
						}
					}
					catch (Exception ex)
					{
						// After logging, control falls to the pack check below, which a file URI
						// fails, so the result is null.
						var logger = LogHelper.GetLogger("LoadImageWithoutLockingConverter");
						logger.Error(string.Format("Caught exception while reading: {0}, exception: {1}", uri.LocalPath, ex));
					}
				}
				// prefer to check this at last, to not prematurely return null
				// the only case when uri is not absolute is when this image is a package resource
				if (!uri.IsAbsoluteUri || uri.Scheme == "pack")
				{
					var result = new BitmapImage();
					result.BeginInit();
					result.CacheOption = BitmapCacheOption.OnLoad;
					result.UriSource = uri;
					result.EndInit();
					result.Freeze();

					return result;
				}
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
