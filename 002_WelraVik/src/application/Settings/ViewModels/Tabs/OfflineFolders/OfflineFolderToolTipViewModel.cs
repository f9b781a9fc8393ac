/*
 * Holds the path shown in an offline folder's tooltip; the concrete type rejects a null or empty
 * path and stores it through the base property.
 */
using Common;
using WelraVik.Utils;
using System;

namespace WelraVik.application.Settings.ViewModels.Tabs.OfflineFolders
{
	public abstract class OfflineFolderToolTipViewModelBase
	{
		public virtual string Path { get; set; }
	}
	public class OfflineFolderToolTipViewModel : OfflineFolderToolTipViewModelBase
	{
		public OfflineFolderToolTipViewModel(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentException("'path' cannot be null or empty.", "path");
			}
			base.Path = path;
		}
	}
}
