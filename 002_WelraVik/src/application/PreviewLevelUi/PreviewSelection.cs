using System;
using System.IO;
using System.Linq;
using WelraVik.Utils;

namespace WelraVik.application.PreviewLevelUi
{
	/// <summary>
	/// The items the Preview Level UI currently shows.
	/// </summary>
	/// <remarks>
	/// A selection of several items disables both modes, since the UI previews one item at a
	/// time.
	/// </remarks>
	internal class PreviewSelection
	{
		public string[] Paths
		{
			get; private set;
		} = Array.Empty<string>();

		/// <summary>
		/// The mount point of the drive the selection belongs to.
		/// </summary>
		public string MountPoint
		{
			get; private set;
		} = string.Empty;

		public bool IsFolder
		{
			get; private set;
		}

		public bool IsMultiSelect
		{
			get { return Paths.Length > 1; }
		}

		public bool IsEmpty
		{
			get { return Paths.Length == 0; }
		}

		public bool AllowsQuickView
		{
			get { return Paths.Length == 1 && !IsFolder; }
		}

		public bool AllowsFolderInsights
		{
			get { return Paths.Length == 1 && IsFolder; }
		}

		/// <summary>
		/// Captures the selection.
		/// </summary>
		/// <param name="selectedItems">The explorer selection, possibly empty.</param>
		/// <param name="folderPath">Fallback when nothing is selected.</param>
		/// <param name="mountPoint">The active drive's mount point.</param>
		public static PreviewSelection From(string[] selectedItems, string folderPath, string mountPoint = null)
		{
			// Blank entries are dropped; with nothing left the current folder stands in, and with
			// no folder the selection is empty.
			var paths = (selectedItems ?? Array.Empty<string>())
				.Where(p => !string.IsNullOrWhiteSpace(p))
				.ToArray();

			if (paths.Length == 0)
			{
				paths = string.IsNullOrWhiteSpace(folderPath)
					? Array.Empty<string>()
					: new[] { folderPath };
			}

			// Anything other than exactly one path counts as a folder, so a single nonexistent
			// path counts as a file.
			return new PreviewSelection
			{
				Paths = paths,
				IsFolder = paths.Length != 1 || IsDirectory(paths[0]),
				MountPoint = mountPoint ?? string.Empty
			};
		}

		/// <summary>
		/// Converts a local Windows path to a cloud path under the drive mount point, which is
		/// how both protocols address items.
		/// </summary>
		public string ToCloudPath(string localPath)
		{
			// The mount point loses its trailing slash so joining it to a path that starts with
			// "/" gives exactly one separator.
			var mountPoint = PathUtils
				.NormalizePath(MountPoint, PathUtils.NormalizePathOptions.UnixStyle | PathUtils.NormalizePathOptions.BeginWithSlash)
				.TrimEnd('/');
			var path = PathUtils.NormalizePath(
				PathUtils.GetPathWithoutDrive(localPath),
				PathUtils.NormalizePathOptions.UnixStyle | PathUtils.NormalizePathOptions.BeginWithSlash);

			// Example: mount point "Drive" and "C:\Docs\" give "/Drive/Docs"; an empty mount point
			// and "C:\" give "/", kept rather than trimmed to empty.
			var result = mountPoint + path;
			return result.Length <= 1 ? result : result.TrimEnd('/');
		}

		internal static bool IsDirectory(string path)
		{
			// Any access failure counts as not a directory, so the item is then treated as a file.
			try
			{
				return Directory.Exists(path);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Order matters and case does not: the same items in a different order are a different
		/// selection.
		/// </summary>
		public bool SameAs(PreviewSelection other)
		{
			if (other == null || other.Paths.Length != Paths.Length)
			{
				return false;
			}

			for (var i = 0; i < Paths.Length; i++)
			{
				if (!string.Equals(Paths[i], other.Paths[i], StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}
			}

			return true;
		}
	}
}
