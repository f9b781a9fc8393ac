/*
 * Wraps System.IO.Path methods so that when a call throws, the result is rebuilt by plain string
 * search on the last '.' or '\\'; the fallbacks recognize only the backslash as a separator.
 */
using System;
using System.IO;

namespace WelraVik.Utils
{
    /// <summary>
    /// this file implement wrapper around the DotNet Path to make possible to use it with invalid paths
    /// the DotNet Path methods throws exception on invalid paths
    /// </summary>
    class WelnovelPath
    {
        public static bool HasExtension(string path)
        {
            try
            {
                return Path.HasExtension(path);
            }
            catch
            {
                // Any '.' anywhere counts, even one inside a directory name or at the very end.
                return path.LastIndexOf('.') >= 0;
            }
        }

        public static string GetExtension(string path)
        {
            try
            {
                return Path.GetExtension(path);
            }
            catch
            {
                int iPoint = path.LastIndexOf('.');
                // The fallback keeps the dot, as Path.GetExtension does: "a.b.txt" yields ".txt".
                return (iPoint >= 0) ? path.Substring(iPoint) : String.Empty;
            }
        }

        public static string GetFileName(string path)
        {
            try
            {
                return Path.GetFileName(path);
            }
            catch
            {
                int iSlash = path.LastIndexOf('\\');
                // With no backslash in the input, the whole input is returned.
                return (iSlash >= 0) ? path.Substring(iSlash + 1) : path;
            }
        }

        public static string GetDirectoryName(string path)
        {
            try
            {
                return Path.GetDirectoryName(path);
            }
            catch
            {
                int iSlash = path.LastIndexOf('\\');
                // A backslash at index 0, or none at all, yields "\\" rather than an empty string.
                return (iSlash > 0) ? path.Substring(0, iSlash) : "\\";
            }
        }

        public static string RemoveFileName(string path)
        {
            try
            {
                // Appends a separator to the directory; when the directory is null, concatenation
                // leaves just the separator.
                return Path.GetDirectoryName(path) + Path.DirectorySeparatorChar.ToString();
            }
            catch
            {
                int iSlash = path.LastIndexOf('\\');
                return (iSlash > 0) ? path.Substring(0, iSlash + 1) : "\\";
            }
        }

        public static string GetFileNameWithoutExtension(string path)
        {
            try
            {
                return Path.GetFileNameWithoutExtension(path);
            }
            catch
            {
                int iPoint = path.LastIndexOf('.');
                // Strips from the last dot, then reuses GetFileName, which may take its own
                // fallback.
                return (iPoint >= 0) ? GetFileName(path.Substring(0, iPoint)) : GetFileName(path);
            }
        }

    }
}
