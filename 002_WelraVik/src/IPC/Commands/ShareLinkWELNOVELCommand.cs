/*
 * Sends a shareLink request for a path on a drive and returns the base's Result unchanged, with no
 * read timeout given.
 */
using System.Threading.Tasks;
using FluentResults;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
using NLog;
using WelraVik.IPC.Models.Share;
using WelraVik.Utils;

namespace WelraVik.IPC.Commands
{
    [UsedImplicitly]
    public class ShareLinkWELNOVELCommand : SingleWELNOVELCommandBase, IShareLinkWELNOVELCommand
    {
        private const string CommandName = "shareLink";

        public ShareLinkWELNOVELCommand() : base(nameof(ShareLinkWELNOVELCommand))
        {
        }

        public Task<Result> Execute(string driveId, string path, ShareType shareType)
        {
            var commandParameters = BuildCommandParameters(driveId, path, shareType);

            return Execute(CommandName, commandParameters);
        }

        private static JObject BuildCommandParameters(string driveId, string path, ShareType shareType)
        {
            // Unlike copy links, the share type goes in as the enum value itself rather than a
            // mapped string.
            return new JObject(new JProperty("driveId", driveId), new JProperty("path", path),
                new JProperty("shareType", shareType));
        }
    }
}
