/*
 * Builds a copyLink request for a path on a drive, turns the link kind into its wire string and
 * sends it through the shared base. The pipe read is allowed one minute.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using FluentResults;
using NLog;
using WelraVik.Utils;
using JetBrains.Annotations;

namespace WelraVik.IPC.Commands
{
    [UsedImplicitly]
    public class CopyLinkWELNOVELCommand : SingleWELNOVELCommandBase, ICopyLinkWELNOVELCommand
    {
        private readonly TimeSpan _mCommandTimeout = TimeSpan.FromMinutes(1);

        public CopyLinkWELNOVELCommand() : base(nameof(CopyLinkWELNOVELCommand))
        {
        }

        public Task<Result> Execute(string driveId, string path, bool isFolder, CopyLinkType linkType)
        {
            var commandParameters = BuildCommandParameters(driveId, path, isFolder, linkType);

            return Execute("copyLink", commandParameters, _mCommandTimeout);
        }

        private static JObject BuildCommandParameters(string driveId, string path, bool isFolder, CopyLinkType linkType)
        {
            var parameters = new JObject(new JProperty("driveId", driveId), new JProperty("path", path),
                new JProperty("linkType", GetLinkTypeString(linkType)));

            // isFolder is sent only for the plain copy link. Direct and desktop links leave the
            // key out.
            if (linkType == CopyLinkType.CopyLink)
            {
                parameters.Add(new JProperty("isFolder", isFolder));
            }

            return parameters;
        }

        /// <summary>
        /// Maps each CopyLinkType to its wire value; for example, CopyDirectLink gives "direct".
        /// Any other value throws ArgumentOutOfRangeException while the parameters are built. That
        /// happens before the base's try block, so the exception reaches the caller instead of
        /// becoming a failed Result.
        /// </summary>
        private static string GetLinkTypeString(CopyLinkType linkType)
        {
            switch (linkType)
            {
                case CopyLinkType.CopyLink:
                    return "default";
                case CopyLinkType.CopyDirectLink:
                    return "direct";
                case CopyLinkType.CopyDesktopLink:
                    return "desktop";
                default:
                    throw new ArgumentOutOfRangeException(nameof(linkType));
            }
        }
    }
}
