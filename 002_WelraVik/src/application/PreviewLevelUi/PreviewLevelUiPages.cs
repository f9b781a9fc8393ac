using System;
using System.IO;
using System.Reflection;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.PreviewLevelUi {
	// Puts the mock pages the panel shows for now from the assembly's resources on disk, so they
	// can be loaded by file URL.
	internal static class PreviewLevelUiPages {
		private const string ResourcePrefix = "WelraVik.application.PreviewLevelUi.MockPages.";
		private static readonly string[] PageFiles = { "quick-view-loaded.html", "quick-view-not-synced.html", "mock.css" };
		private static readonly Logger _mLogger = LogHelper.GetLogger( "PreviewLevelUiPages" );
		private static readonly object _mLock = new object();
		private static bool _mExtracted;

		public static string Directory { get; } = Path.Combine( UCUtils.EgDataStorageDirectory, "PreviewLevelUiPages" );

		// The file URL to load one of the bundled pages with, or null if it could not be put on
		// disk.
		public static string GetPageUrl( string fileName ) {
			if ( !EnsureExtracted() ) {
				return null;
			}
			var path = Path.Combine( Directory, fileName );
			// Gives null both when extraction failed and when the name is not one of the bundled
			// files.
			return File.Exists( path ) ? new Uri( path ).AbsoluteUri : null;
		}

		// Whether the URI is a file inside the directory the bundled pages are put in.
		public static bool IsBundledPage( Uri uri ) {
			if ( uri == null || !uri.IsFile ) {
				return false;
			}
			try {
				// The trailing separator stops a sibling folder whose name starts with the same
				// text from matching.
				var directory = Path.GetFullPath( Directory ) + Path.DirectorySeparatorChar;
				return Path.GetFullPath( uri.LocalPath ).StartsWith( directory, StringComparison.OrdinalIgnoreCase );
			} catch {
				return false;
			}
		}

		private static bool EnsureExtracted() {
			lock ( _mLock ) {
				// Extraction runs once per process. A failure is not remembered, so the next call
				// tries again.
				if ( _mExtracted ) {
					return true;
				}
				try {
					System.IO.Directory.CreateDirectory( Directory );
					var assembly = Assembly.GetExecutingAssembly();
					foreach ( var file in PageFiles ) {
						using ( var resource = assembly.GetManifestResourceStream( ResourcePrefix + file ) ) {
							if ( resource == null ) {
								_mLogger.Error( $"Embedded page {file} is missing from the assembly" );
								return false;
							}
							// File.Create overwrites any copy left on disk, so pages always match
							// the running assembly.
							using ( var target = File.Create( Path.Combine( Directory, file ) ) ) {
								resource.CopyTo( target );
							}
						}
					}
					_mExtracted = true;
					return true;
				} catch ( Exception ex ) {
					_mLogger.Error( $"Failed to extract pages to {Directory}: {ex}" );
					return false;
				}
			}
		}
	}
}
