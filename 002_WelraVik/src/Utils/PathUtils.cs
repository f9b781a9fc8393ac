using System;

namespace WelraVik.Utils
{
    /// <summary>
    /// String-only path rewriting for drive and cloud paths; nothing here touches the disk, so
    /// paths that do not exist (or are not valid Windows paths) are handled too.
    /// </summary>
    public static class PathUtils
    {
        private const char WindowsSeparator = '\\';
        private const char UnixSeparator = '/';

        [Flags]
        public enum NormalizePathOptions
        {
            /// <summary>
            /// Starts and ends with a separator, e.g. "Team\a" becomes "\Team\a\".
            /// </summary>
            DirectoryStyle = 1,
            /// <summary>
            /// Starts with a separator; the end is left as given.
            /// </summary>
            BeginWithSlash = 2,
            /// <summary>
            /// Uses "/" as the separator instead of "\".
            /// </summary>
            UnixStyle = 4
        }

        /// <summary>
        /// Rewrites every separator, "/" or "\", to the style asked for ("\" unless UnixStyle),
        /// then adds a leading and trailing one as the options ask. A null path counts as empty,
        /// so "" with BeginWithSlash gives "\".
        /// </summary>
        public static string NormalizePath(string path, NormalizePathOptions options = 0)
        {
            char separator = options.HasFlag(NormalizePathOptions.UnixStyle) ? UnixSeparator : WindowsSeparator;
            string result = (path ?? string.Empty)
                .Replace(WindowsSeparator, separator)
                .Replace(UnixSeparator, separator);

            if ((options & (NormalizePathOptions.DirectoryStyle | NormalizePathOptions.BeginWithSlash)) != 0
                && (result.Length == 0 || result[0] != separator))
            {
                result = separator + result;
            }

            if (options.HasFlag(NormalizePathOptions.DirectoryStyle) && result[result.Length - 1] != separator)
            {
                result += separator;
            }

            return result;
        }

        /// <summary>
        /// Drops a leading drive letter: "C:\Docs\a.txt" gives "\Docs\a.txt" and "E:" gives "".
        /// Paths without one are returned as given.
        /// </summary>
        public static string GetPathWithoutDrive(string path)
        {
            if (path != null && path.Length >= 2 && path[1] == ':' && char.IsLetter(path[0]))
            {
                return path.Substring(2);
            }

            return path;
        }

        /// <summary>
        /// A local path on the drive, e.g. "E:\Shared\Team\x", as the cloud names it:
        /// "/Shared/Team/x".
        /// </summary>
        public static string ConvertToCloudPath(string path)
        {
            return NormalizePath(GetPathWithoutDrive(path), NormalizePathOptions.UnixStyle | NormalizePathOptions.BeginWithSlash);
        }

        /// <summary>
        /// The last name in the path, ignoring a trailing separator: "C:\Users\me\Docs\" gives
        /// "Docs". A path with no separator is returned as given.
        /// </summary>
        public static string GetDirName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            string trimmed = path.TrimEnd(WindowsSeparator, UnixSeparator);
            int lastSeparator = trimmed.LastIndexOfAny(new[] { WindowsSeparator, UnixSeparator });
            return lastSeparator >= 0 ? trimmed.Substring(lastSeparator + 1) : trimmed;
        }
    }
}
