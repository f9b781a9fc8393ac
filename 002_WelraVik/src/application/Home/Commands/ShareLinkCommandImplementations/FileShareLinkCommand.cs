/*
 * Ties the shared share-link behaviour to files, so Execute forwards every driveId and path with
 * ShareType.File to the injected command.
 */
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models.Share;

namespace WelraVik.application.Home.Commands.ShareLinkCommandImplementations
{
    public class FileShareLinkCommand : ShareLinkCommand
    {
        public FileShareLinkCommand(IShareLinkWELNOVELCommand shareLinkWELNOVELCommand) : base(shareLinkWELNOVELCommand)
        {
        }

        protected override ShareType ShareType => ShareType.File;
    }
}
