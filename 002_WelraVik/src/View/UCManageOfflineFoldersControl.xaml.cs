/*
 * Code-behind for a list of offline folders: clicking a row or a file link selects its path in
 * Explorer, a checkbox click asks the view model to update its selection, and context menu items
 * open a folder or unsubscribe it. SortAdorner draws a small triangle over an element to show an
 * ascending or descending sort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using WelraVik.IPC;
using WelraVik.Utils;
using WelraVik.ViewModel;

namespace WelraVik.View
{
	/// <summary>
	/// Interaction logic for UCManageOfflineFoldersControl.xaml
	/// </summary>
	public partial class UCManageOfflineFoldersControl
	{
		private readonly UCManageOfflineFoldersControl _mThisControl;
		public UCManageOfflineFoldersControl()
		{
			_mThisControl = this;
			InitializeComponent();
		}

		/// <summary>
		/// Does nothing when the DataContext is not a ManageOfflineFoldersVM.
		/// </summary>
		private void UpdateSelected()
		{
			(_mThisControl?.DataContext as ManageOfflineFoldersVM)?.UpdateSelectedCommand.Execute(null);
		}

		private void OnListViewItemIsCheckedClicked(object sender, RoutedEventArgs e)
		{
			UpdateSelected();
		}

		private void OnOpenFolderMenuItemClicked(object sender, RoutedEventArgs e)
		{
			if (!(sender is MenuItem menuItem))
			{
				return;
			}

			if (menuItem.DataContext is OfflineFolderVM folder)
			{
				ProcessUtils.OpenFolderInExplorer(folder.FullPath);
			}
		}

		private async void OnRemoveFolderMenuItemClicked(object sender, RoutedEventArgs e)
		{
			if (!(sender is MenuItem menuItem))
			{
				return;
			}

			if (!(menuItem.DataContext is OfflineFolderVM folder))
			{
				return;
			}

			var folders = new List<UnSubscribeFolder>();

			// The drive-relative path starts at the first backslash, so a FullPath of D:\Docs\Work
			// gives \Docs\Work; a path with no backslash sends no request.
			int indexOfSlash = folder.FullPath.IndexOf("\\", StringComparison.Ordinal);
			if(indexOfSlash < 0)
			{
				return;
			}

			string subPath = folder.FullPath.Substring(indexOfSlash);

			folders.Add(new UnSubscribeFolder
			{
				DriveId = folder.DriveId,
				Path = subPath
			});

			await WELNOVELCommands.UnsubscribeOfflineFolders(folders);
		}

		private void OnListViewItemClicked(object sender, MouseButtonEventArgs e)
		{
			if (!(sender is ListViewItem listItem))
			{
				return;
			}

			if (!(listItem.DataContext is OfflineFolderVM offlineFolderVm))
			{
				return;
			}

			ProcessUtils.SelectInFileExplorer(offlineFolderVm.FullPath);
		}

		private void OnFileHyperLinkClicked(object sender, RoutedEventArgs e)
		{
			if (!(sender is Hyperlink hyperlink))
			{
				return;
			}
			ProcessUtils.SelectInFileExplorer(hyperlink.NavigateUri.LocalPath);
		}

		public class SortAdorner : Adorner
		{
			public ListSortDirection Direction { get; private set; }
			public HorizontalAlignment Alignment { get; private set; }
			/// <summary>
			/// Both are 7 by 4 triangles: AscGeometry points up and DescGeometry points down.
			/// </summary>
			private static readonly Geometry AscGeometry = Geometry.Parse("M 0 4 L 3.5 0 L 7 4 Z");
			private static readonly Geometry DescGeometry = Geometry.Parse("M 0 0 L 3.5 4 L 7 0 Z");

			public SortAdorner(UIElement element, ListSortDirection dir, HorizontalAlignment alignment)
				: base(element)
			{
				Direction = dir;
				Alignment = alignment;
			}

			protected override void OnRender(DrawingContext drawingContext)
			{
				base.OnRender(drawingContext);

				if (AdornedElement.RenderSize.Width < 20)
				{
					return;
				}

				// Right-aligned content puts the arrow at the left, 8 units in; otherwise it sits
				// 15 units from the right edge, e.g. x = 85 for a 100-wide header.
				var x = Alignment == HorizontalAlignment.Right ? 8 : AdornedElement.RenderSize.Width - 15;

				// Centers the 4-high glyph roughly, e.g. y = 7.5 for a 20-high header.
				var y = (AdornedElement.RenderSize.Height - 5) / 2;
				TranslateTransform transform = new TranslateTransform(x, y);
				// Popped after drawing so the offset does not carry over to later drawing in this
				// context.
				drawingContext.PushTransform(transform);

				Geometry geometry = AscGeometry;
				if (Direction == ListSortDirection.Descending)
				{
					geometry = DescGeometry;
				}

				drawingContext.DrawGeometry(Brushes.Black, null, geometry);
				drawingContext.Pop();
			}
		}
	}
}
