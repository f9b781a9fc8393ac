/*
 * Chooses up to three root folders to show on Home from a user's cloud start paths, and can format
 * them as a query-string fragment. Paths are normalized and de-duplicated without regard to case,
 * then sorted into groups: shared, the user's own private folder, and, for admins, other private
 * folders. TopLevel collapses nested paths in each group, and the three slots are then split
 * across the groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelraVik.application.ApplicationLevelUI.Helpers
{
    /// <summary>Root folders shown on Home: shared, private, all-private.</summary>
    public static class HomePageFoldersHelper
    {
        private const int MaxFolders = 3;
        private const string SharedFolder = "/Shared";
        private const string AllPrivateFolders = "/Private";

        /// <summary>
        /// Each folder becomes "&amp;folders=" plus its escaped path, so "/Shared" gives
        /// "&amp;folders=%2FShared". No folders gives an empty string.
        /// </summary>
        public static string BuildFoldersQueryParam(
            IEnumerable<string> cloudStartPaths,
            string username,
            bool isAdmin)
            => string.Concat(GetRootFolders(cloudStartPaths, username, isAdmin).Select(f => "&folders=" + Uri.EscapeDataString(f)));

        public static IReadOnlyList<string> GetRootFolders(
            IEnumerable<string> cloudStartPaths,
            string username,
            bool isAdmin)
        {
            var paths = (cloudStartPaths ?? Enumerable.Empty<string>()).Select(NormalizePath).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (paths.Count == 0)
            {
                return new List<string>();
            }

            var privateFolder = "/Private/" + username;

            // A root start path ignores all other paths and returns the fixed shared and
            // own-private folders, plus all-private for admins.
            if (paths.Any(p => Eq(p, "/")))
            {
                return isAdmin
                    ? new List<string> { SharedFolder, privateFolder, AllPrivateFolders }
                    : new List<string> { SharedFolder, privateFolder };
            }

            var hasAllPrivate = paths.Any(p => Eq(p, AllPrivateFolders));

            var shared = paths.Any(p => Eq(p, SharedFolder))
                ? new List<string> { SharedFolder }
                : TopLevel(paths.Where(p => HasPrefixPath(p, SharedFolder)));

            // An exact match is replaced with the built privateFolder, so its casing follows
            // username.
            var privateRaw = paths.Where(p => Eq(p, privateFolder) || HasPrefixPath(p, privateFolder)).Select(p => Eq(p, privateFolder) ? privateFolder : p).ToList();
            if (hasAllPrivate)
            {
                // With access to all of "/Private", the user's own folder is added so TopLevel
                // collapses any of its subpaths into it.
                privateRaw.Add(privateFolder);
            }

            var priv = TopLevel(privateRaw);

            List<string> one;
            // Admins see other users' folders as one "/Private" entry when they have full access,
            // or else as the top-level paths under "/Private" outside their own folder. Non-admins
            // see none.
            if (hasAllPrivate)
            {
                one = isAdmin ? new List<string> { AllPrivateFolders } : new List<string>();
            }
            else if (!isAdmin)
            {
                one = new List<string>();
            }
            else
            {
                one = TopLevel(paths.Where(p => HasPrefixPath(p, AllPrivateFolders) && !Eq(p, privateFolder) && !HasPrefixPath(p, privateFolder)));
            }

            // Each non-empty group is promised a slot, and shared takes what is left first. With
            // shared=5, priv=1 and one=1, this gives 1/1/1. With shared=5 and the other groups
            // empty, it gives 3/0/0.
            var privUsed = priv.Count > 0 ? 1 : 0;
            var oneUsed = one.Count > 0 ? 1 : 0;
            var nShared = Math.Min(shared.Count, MaxFolders - privUsed - oneUsed);
            var nPriv = Math.Min(priv.Count, MaxFolders - nShared - oneUsed);
            // If one is empty, Take(nOne) yields nothing, so fewer than three folders can come
            // back.
            var nOne = MaxFolders - nShared - nPriv;

            return shared.Take(nShared)
                .Concat(priv.Take(nPriv))
                .Concat(one.Take(nOne))
                .ToList();
        }

        /// <summary>
        /// For example, "Shared\A\" gives "/Shared/A", and null, "" or "/" give "/".
        /// </summary>
        private static string NormalizePath(string path)
        {
            var p = (path ?? string.Empty).Replace('\\', '/').TrimEnd('/');
            if (p.Length == 0)
            {
                return "/";
            }

            return p.StartsWith("/", StringComparison.Ordinal) ? p : "/" + p;
        }

        private static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Adding "/" keeps "/SharedX" from counting as inside "/Shared".
        /// </summary>
        private static bool HasPrefixPath(string path, string prefix) =>
            path.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase);

        /// <summary>Paths under a common folder collapse to that folder (top level).</summary>
        private static List<string> TopLevel(IEnumerable<string> paths)
        {
            var result = new List<string>();
            // Sorting puts a parent before its children. A path equal to, or under, any kept path
            // is skipped, so "/Shared/A" and "/Shared/A/B" give just "/Shared/A".
            foreach (var path in paths.OrderBy(p => p, StringComparer.OrdinalIgnoreCase))
            {
                if (result.Any(kept => Eq(path, kept) || HasPrefixPath(path, kept)))
                {
                    continue;
                }

                result.Add(path);
            }

            return result;
        }
    }
}
