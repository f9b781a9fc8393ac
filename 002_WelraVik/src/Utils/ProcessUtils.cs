using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using WelraVik.ShellUtils;
using WelraVik.SystemDiagnosticsUtils;

namespace WelraVik.Utils
{
    /// <summary>
    /// Facts about the running process and its user, and shortcuts for starting the browser and
    /// Explorer.
    /// </summary>
    public static class ProcessUtils
    {
        private static readonly Lazy<string> _mCurrentUserSid = new Lazy<string>(ReadCurrentUserSid);

        /// <summary>
        /// The SID of the user running this process; pipe names carry it so each user gets their
        /// own pipes.
        /// </summary>
        public static string CurrentUserSid => _mCurrentUserSid.Value;

        /// <summary>
        /// True when the process runs as the LocalSystem account.
        /// </summary>
        public static bool IsSystem
        {
            get
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    return identity.IsSystem;
                }
            }
        }

        /// <summary>
        /// Gives full control to the current user and to LocalSystem (the account Core runs as),
        /// and to nobody else.
        /// </summary>
        public static PipeSecurity CreateOwnerAndSystemOnlyPipeSecurity()
        {
            SecurityIdentifier owner;
            try
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    owner = identity.User;
                }
            }
            catch (NotImplementedException)
            {
                // Mono on Unix has no Windows SIDs and no pipe ACLs; the default security applies.
                return null;
            }

            var pipeSecurity = new PipeSecurity();
            pipeSecurity.SetOwner(owner);
            pipeSecurity.AddAccessRule(new PipeAccessRule(owner, PipeAccessRights.FullControl, AccessControlType.Allow));
            pipeSecurity.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null),
                PipeAccessRights.FullControl, AccessControlType.Allow));
            return pipeSecurity;
        }

        /// <summary>
        /// Opens the URL in the user's default browser. Failures are logged, not thrown.
        /// </summary>
        public static void StartBrowserProcess(string url)
        {
            new StartProcessSystemDiagnostics().StartProcess(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        public static void OpenFolderInExplorer(string path)
        {
            OpenFolderInExplorerShell.Instance.Open(path);
        }

        public static void SelectInFileExplorer(string path)
        {
            new SelectInFileExplorerShell().SelectInFileExplorer(path);
        }

        private static string ReadCurrentUserSid()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                try
                {
                    return identity.User.Value;
                }
                catch (NotImplementedException)
                {
                    // Mono on Unix has no SIDs; the user name still gives one name per user.
                    return identity.Name;
                }
            }
        }
    }
}
